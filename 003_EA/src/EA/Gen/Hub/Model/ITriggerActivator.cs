using System;

namespace EA.Gen.Hub.Model
{
  /// <summary>
  /// Triggers a element event on the bound element
  /// </summary>
  public delegate void TriggerHandler(Type type, ElementClass elementClass, string repo, string guid, string workflow) ;

  public interface ITriggerActivator
  {
    void DataChange(Type type, ElementClass elementClass, string repo, string guid, string workflow);
  }
}
