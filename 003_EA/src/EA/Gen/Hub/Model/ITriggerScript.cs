namespace EA.Gen.Hub.Model {
  /// <summary>
  /// Implemented by trigger scripts that the server invokes. ExecuteTrigger covers a single item,
  /// and ExecuteAll covers a whole repository.
  /// </summary>
  public interface ITriggerScript {
    /// <summary>
    /// Called when a significant server event occurs, such as loading, fast load of an element like diagram, package or element.
    /// </summary>
    /// <param name="elementClass">The element type that the trigger fired on</param>
    /// <param name="repo">The repo the event occurs on</param>
    /// <param name="guid">The GUID of the element that triggers</param>
    void ExecuteTrigger(ElementClass elementClass, string repo, string guid);

    /// <summary>
    /// Executes all triggers on a repo - loaded, full, fastload etc
    /// </summary>
    void ExecuteAll(string repo, bool onlyModified);
  }
}
