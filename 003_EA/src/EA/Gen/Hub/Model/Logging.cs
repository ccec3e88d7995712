/*
 * Names log severity levels; they are alphabetical, so their numeric values don't rank severity.
 */
namespace EA.Gen.Hub.Model {
  public enum Logging {
    Debug,
    Error,
    Fatal,
    Information,
    Verbose,
    Warning
  }
}
