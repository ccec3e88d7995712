using System;
using System.ServiceModel;

namespace EA.Gen.Hub.Model {
  /// <summary>
  /// Schedule granularity. The values are not used in these files.
  /// </summary>
  public enum Frequency {
    Intraday,
    Daily,
    Weekday,
    Weekend
  }

  /// <summary>
  /// The trigger event notification type.
  /// </summary>
  public enum ElementClass {
    /// <summary>
    /// The event is on an element
    /// </summary>
    Element,
    /// <summary>
    /// The event is on a package
    /// </summary>
    Package,
    /// <summary>
    /// The event is on a diagram
    /// </summary>
    Diagram
  }


  /// <summary>
  /// Each change and delete call names a repository, plus the GUID of the item where one applies.
  /// </summary>
  [ServiceContract]
  public interface IChangeNotification {
    [OperationContract]
    void ElementChange(string repoName, string GUID);

    [OperationContract]
    void PackageChange(string repoName, string GUID, bool deep = false);

    [OperationContract]
    void DiagramChange(string repoName, string GUID);

    [OperationContract]
    void AttributeChange(string repoName, string GUID);

    [OperationContract]
    void OperationChange(string repoName, string GUID);

    [OperationContract]
    void ConnectorChange(string repoName, string GUID);

    /// <summary>
    /// Notify repo has changed - used for fast load functionality
    /// </summary>
    [OperationContract]
    void Change(string repoName, bool onlyModified);

    [OperationContract]
    void ElementDelete(string repoName, string GUID);

    [OperationContract]
    void PackageDelete(string repoName, string GUID);

    [OperationContract]
    void DiagramDelete(string repoName, string GUID);

    [OperationContract]
    void AttributeDelete(string repoName, string GUID);

    [OperationContract]
    void OperationDelete(string repoName, string GUID);

    [OperationContract]
    void ConnectorDelete(string repoName, string GUID);

    /// <summary>
    /// Removes a whole repository by name.
    /// </summary>
    [OperationContract]
    void Delete(string repoName);

    /// <summary>
    /// Loads a repository on the server - may load as active repo if not already open for intrumenting
    /// </summary>
    [OperationContract]
    void Load(string repoName, bool OnlyModified = false, bool reload = false);

    /// <summary>
    /// Loads a repository as background repo only 
    /// </summary>
    [OperationContract]
    void FastLoad(string repoName, bool reload = false);
    /// <summary>
    /// The name is passed through unchanged. How the server uses it is defined on the service side.
    /// </summary>
    [OperationContract]
    void ServerEndpoint(string name);
    /// <summary>
    /// Asks the server to reload changes from the given time onward.
    /// </summary>
    [OperationContract]
    void ReloadFrom(DateTime dateTime);
  }
}
