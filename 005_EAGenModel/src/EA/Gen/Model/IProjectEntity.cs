using System.Collections.Generic;

namespace EA.Gen.Model
{
    /// <summary>
    /// The kinds of project item that the id cache and the replication filters tell apart.
    /// </summary>
    public enum EntityType
    {
        Element,
        Package,
        Diagram,
        Connector
    }

    /// <summary>
    /// An item identified across repositories by its GUID.
    /// </summary>
    public interface IGuid
    {
        string GUID { get; set; }
    }

    /// <summary>
    /// An element, package, diagram or connector that a route's filter judges.
    /// </summary>
    public interface IProjectEntity : IGuid
    {
        EntityType EntityType { get; }

        /// <summary>
        /// True when the item has one of the given statuses; items without a status pass.
        /// </summary>
        bool InStatus(HashSet<string> status);

        /// <summary>
        /// True when the item's object type (diagram type for diagrams) is one of the given types.
        /// </summary>
        bool InType(HashSet<string> types);

        /// <summary>
        /// True when the target repository lacks the item or holds an older copy of it.
        /// </summary>
        bool IsStale(ISparx target);
    }
}
