
namespace EA.Gen.Hub.Model
{
    /// <summary>
    /// Adds a data change event to the change contract. It is raised per trigger type.
    /// </summary>
    public interface ITriggerNotifiction : IChangeNotification
    {
        /// <summary>
        /// Event on the optional trigger type package, element or diagram
        /// </summary>
        event TriggerHandler DataChange;

    }
}
