/*
 * Declares the WCF service contract for the instrument endpoint: reading the machine key, adding a
 * licence, setting a server endpoint, and listing connections and their route timestamps.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace EA.Gen.Hub.Model {
  [ServiceContract]
  public interface IInstrument {
    [OperationContract]
    string GetMachineKey();
    [OperationContract]
    void AddLicence(string key);
    [OperationContract]
    void ServerEndpoint(string name);
    [OperationContract]
    string[] Connections( );
    [OperationContract]
    KeyValuePair<string, DateTime>[] RouteStatus(string connection);

  }
}
