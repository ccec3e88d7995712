/*
 * Gives Element, Package, Diagram and Connector a shared set of checks. Each reports which entity
 * kind it is, whether it passes a status filter and a type filter, and whether its copy in a
 * target repository is older than it. Packages and connectors pass both filters unconditionally,
 * and a connector always reports itself as stale.
 */
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Model
{
    public partial class Element
    {
        public EntityType EntityType => EntityType.Element;

        /// <summary>
        /// A null Status always passes; otherwise the status must be in the set. For example,
        /// Status "Proposed" fails against a set holding only "Approved".
        /// </summary>
        public bool InStatus(HashSet<string> status) => Status == null || status.Contains(Status);

        public bool InType(HashSet<string> types) => types.Contains(ObjectType);

        public bool IsStale(ISparx target)
        {
            // Looks up the target copy by GUID and reads only its ModifiedDate; if no copy is
            // found, the element is stale. When a copy exists and a date on either side is null,
            // the lifted comparison is false, so the element is treated as current.
            var copy = target.Elements.Where(r => r.GUID == GUID).Select(r => new { r.ModifiedDate }).FirstOrDefault();
            return copy == null || copy.ModifiedDate < ModifiedDate;
        }
    }

    public partial class Package
    {
        public EntityType EntityType => EntityType.Package;

        public bool InStatus(HashSet<string> status) => true;

        public bool InType(HashSet<string> types) => true;

        public bool IsStale(ISparx target)
        {
            var copy = target.Packages.Where(r => r.GUID == GUID).Select(r => new { r.ModifiedDate }).FirstOrDefault();
            return copy == null || copy.ModifiedDate < ModifiedDate;
        }
    }

    public partial class Diagram
    {
        public EntityType EntityType => EntityType.Diagram;

        public bool InStatus(HashSet<string> status) => true;

        /// <summary>
        /// Diagrams are filtered by their diagram type code, not by status.
        /// </summary>
        public bool InType(HashSet<string> types) => types.Contains(DiagramTypeCode);

        public bool IsStale(ISparx target)
        {
            var copy = target.Diagrams.Where(r => r.GUID == GUID).Select(r => new { r.ModifiedDate }).FirstOrDefault();
            return copy == null || copy.ModifiedDate < ModifiedDate;
        }
    }

    public partial class Connector
    {
        public EntityType EntityType => EntityType.Connector;

        public bool InStatus(HashSet<string> status) => true;

        public bool InType(HashSet<string> types) => true;

        /// <summary>
        /// A connector has no date to compare, so its target copy may always be older.
        /// </summary>
        public bool IsStale(ISparx target) => true;
    }
}
