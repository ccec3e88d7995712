/*
 * Gives a client-side IInstrument that forwards every call to a WCF channel built in Init. Either
 * constructor stores a section string and calls Init, which opens a ChannelFactory and creates the
 * channel that the forwarding methods use. The no-argument constructor points at a named-pipe
 * address on localhost. Dispose closes the factory; the methods add no retry or error handling, so
 * channel faults reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace EA.Gen.Hub.Model {
  public class InstrumentSession: IDisposable, IInstrument {
    private ChannelFactory<IInstrument> _factory;
    private IInstrument _server;

    private string _section; 

    public InstrumentSession(string section)
    {
      _section = section;
      Init();
    }

    /// <summary>
    /// A section containing ":" is first treated as an address with a transport-secured
    /// NetTcpBinding; if Open or CreateChannel throws, the section is retried as an endpoint
    /// configuration name. A section without ":" is used only as a configuration name.
    /// </summary>
    public void Init() {
      if( _section.Contains( ":")) {
        var uriAddress = new EndpointAddress(_section);
        var tcpBinding = new NetTcpBinding(SecurityMode.Transport);
        _factory = new ChannelFactory<IInstrument>(tcpBinding, uriAddress);
        try {
          _factory.Open();
          _server = _factory.CreateChannel();
        }
        catch {
          _factory = new ChannelFactory<IInstrument>(_section);
          _factory.Open();
          _server = _factory.CreateChannel();
        }
      }
      else {
        _factory = new ChannelFactory<IInstrument>(_section);
        _factory.Open();
        _server = _factory.CreateChannel();
      }

    }

    public InstrumentSession() {
      _section = "net.pipe://localhost/Hub/Instrument";
      Init();
    }

    public void Dispose()
    {
      _factory.Close();
    }

    public string GetMachineKey() {
      return _server.GetMachineKey();
    }
    public void AddLicence(string key) {
      _server.AddLicence(key);
    }
    public void ServerEndpoint(string name) {
      _server.ServerEndpoint(name);
    }
    public string[] Connections() {
      return _server.Connections();
    }

    public KeyValuePair<string, DateTime>[] RouteStatus(string connection) {
      return _server.RouteStatus(connection);
    }
  }
}
