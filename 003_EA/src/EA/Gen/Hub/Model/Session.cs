/*
 * Sends change, delete and load notifications for a repository to a WCF change-listener service
 * through a channel that Init builds from a section string. Every method forwards its arguments to
 * _server. The six change methods and Change catch a faulted channel, rebuild the factory and
 * channel through Init, and retry once. The delete, load, endpoint and reload methods have no such
 * retry. Dispose closes only the current factory.
 */
using System;
using System.ServiceModel;

namespace EA.Gen.Hub.Model {
  public class Session: IDisposable, IChangeNotification {
    private ChannelFactory<IChangeNotification> _factory;
    private IChangeNotification _server;

    private string _section; 

    public Session(string section)
    {
      _section = section;
      Init();
    }

    /// <summary>
    /// A section containing ":" is first tried as an address with a transport-secured
    /// NetTcpBinding; if Open or CreateChannel throws, the section is reused as an endpoint
    /// configuration name. Otherwise it is used only as a configuration name. Each call replaces
    /// _factory and _server without closing the previous factory.
    /// </summary>
    public void Init() {
      if( _section.Contains( ":")) {
        var uriAddress = new EndpointAddress(_section);
        var tcpBinding = new NetTcpBinding(SecurityMode.Transport);
        _factory = new ChannelFactory<IChangeNotification>(tcpBinding, uriAddress);
        try {
          _factory.Open();
          _server = _factory.CreateChannel();
        }
        catch {
          _factory = new ChannelFactory<IChangeNotification>(_section);
          _factory.Open();
          _server = _factory.CreateChannel();
        }
      }
      else {
        _factory = new ChannelFactory<IChangeNotification>(_section);
        _factory.Open();
        _server = _factory.CreateChannel();
      }

    }

    

    /// <summary>
    /// This constructor keeps the address as its section, so a later fault on a change call
    /// reconnects through Init.
    /// </summary>
    public Session() {
      _section = @"net.tcp://localhost:3081/ChangeListener";
      _factory = new ChannelFactory<IChangeNotification>(_section);
      _factory.Open();
      _server = _factory.CreateChannel();

    }

    public void Dispose()
    {
      _factory.Close();
    }

    /// <summary>
    /// After a CommunicationObjectFaultedException, Init builds a new channel and the call is
    /// retried once; if the retry also fails, that exception goes to the caller. Other exceptions
    /// are not caught here.
    /// </summary>
    public void ElementChange(string repoName, string GUID)
    {
      try {
        _server.ElementChange(repoName, GUID);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.ElementChange(repoName, GUID);
      }
    }

    public void PackageChange(string repoName, string GUID, bool deep = false)
    {
      try {
        _server.PackageChange(repoName, GUID, deep);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.PackageChange(repoName, GUID, deep);
      }
    }

    public void DiagramChange(string repoName, string GUID)
    {
      try {
        _server.DiagramChange(repoName, GUID);
      }
      catch(CommunicationObjectFaultedException ) {
        Init();
        _server.DiagramChange(repoName, GUID);

      }
    }

    public void AttributeChange(string repoName, string GUID)
    {
      try {
        _server.AttributeChange(repoName, GUID);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.AttributeChange(repoName, GUID);
      }
    }

    public void OperationChange(string repoName, string GUID)
    {
      try {
        _server.OperationChange(repoName, GUID);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.OperationChange(repoName, GUID);
      }
    }

    public void ConnectorChange(string repoName, string GUID)
    {
      try {
        _server.ConnectorChange(repoName, GUID);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.ConnectorChange(repoName, GUID);
      }
    }

    public void Change( string repoName, bool onlyModified)
    {
      try {
        _server.Change(repoName, onlyModified);
      }
      catch(CommunicationObjectFaultedException) {
        Init();
        _server.Change(repoName, onlyModified);
      }
    }

    /// <summary>
    /// The delete methods, like Load, FastLoad, ServerEndpoint and ReloadFrom below, call the
    /// channel directly. A faulted channel throws to the caller and stays faulted until a change
    /// method triggers Init.
    /// </summary>
    public void ElementDelete(string repoName, string GUID)
    {
      _server.ElementDelete( repoName, GUID);
    }

    public void PackageDelete(string repoName, string GUID)
    {
      _server.PackageDelete( repoName, GUID);
    }

    public void DiagramDelete(string repoName, string GUID)
    {
      _server.DiagramDelete( repoName, GUID);
    }

    public void AttributeDelete(string repoName, string GUID)
    {
      _server.AttributeDelete( repoName, GUID);
    }

    public void OperationDelete(string repoName, string GUID)
    {
      _server.OperationDelete( repoName, GUID);
    }

    public void ConnectorDelete(string repoName, string GUID)
    {
      _server.ConnectorDelete( repoName, GUID);
    }

    public void Delete(string repoName)
    {
      _server.Delete( repoName);
    }

    /// <summary>
    /// modifiedDate is passed in the OnlyModified position of the contract's Load, so it selects a
    /// modified-only load.
    /// </summary>
    public void Load(string repoName, bool modifiedDate = false, bool reload = false) {
      _server.Load(repoName, modifiedDate, reload);
    }

    public void FastLoad(string repoName, bool reload = false) {
      _server.FastLoad(repoName, reload);
    }
    public void ServerEndpoint(string name) {
        _server.ServerEndpoint( name);
    }
    public void ReloadFrom(DateTime dateTime) {
      _server.ReloadFrom(dateTime);
    }


  }
}
