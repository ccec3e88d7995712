
namespace EA.Gen.Hub {
  /// <summary>
  /// Categories for performance measurements; Load, Change and Delete mirror the job kinds, and
  /// reordering changes the underlying values.
  /// </summary>
  public enum PerformanceType {
    /// <summary>
    /// Element
    /// </summary>
    Element,
    /// <summary>
    /// Package
    /// </summary>
    Package,
    /// <summary>
    /// Attribute
    /// </summary>
    Attribute,
    /// <summary>
    /// Operation
    /// </summary>
    Operation,
    /// <summary>
    /// Diagram
    /// </summary>
    Diagram,
    /// <summary>
    /// DeepPackage
    /// </summary>
    DeepPackage,
    /// <summary>
    /// Connector
    /// </summary>
    Connector,
    /// <summary>
    /// Batch Delta 
    /// </summary>
    Batch,
    /// <summary>
    /// Initial Load
    /// </summary>
    Load,
    /// <summary>
    /// Change tracking runs
    /// </summary>
    Change,
    /// <summary>
    /// Deleteing node
    /// </summary>
    Delete
  }
}
