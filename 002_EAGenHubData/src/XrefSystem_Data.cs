/*
 * Copies system cross-reference rows into the target context by Id. The field copier updates
 * thirteen columns where source and target differ, and it never assigns the GUID. The lookup
 * overload reuses the target row with the same Id, or adds a new one carrying that Id. The
 * collection overload applies this to each element of a snapshot of the collection, and nothing
 * here calls SaveChanges, so the caller decides when the changes are written.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class XrefSystem_Data
    {
        /// <summary>
        /// Each property is compared with != before it is assigned, so properties that already
        /// match are never written; for strings this is a value comparison.
        /// </summary>
        internal static void Copy(
            this XrefSystem obj, 
            XrefSystem to)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }
            if (obj.Type != to.Type)
            {
                to.Type = obj.Type;
            }
            if (obj.Visibility != to.Visibility)
            {
                to.Visibility = obj.Visibility;
            }
            if (obj.Namespace != to.Namespace)
            {
                to.Namespace = obj.Namespace;
            }
            if (obj.Requirement != to.Requirement)
            {
                to.Requirement = obj.Requirement;
            }
            if (obj.Constraint != to.Constraint)
            {
                to.Constraint = obj.Constraint;
            }
            if (obj.Behavior != to.Behavior)
            {
                to.Behavior = obj.Behavior;
            }
            if (obj.Partition != to.Partition)
            {
                to.Partition = obj.Partition;
            }
            if (obj.Description != to.Description)
            {
                to.Description = obj.Description;
            }
            // GUID is not expected to change
            if (obj.Client != to.Client)
            {
                to.Client = obj.Client;
            }
            if (obj.Supplier != to.Supplier)
            {
                to.Supplier = obj.Supplier;
            }
            if (obj.Link != to.Link)
            {
                to.Link = obj.Link;
            }
            if (obj.ToolID != to.ToolID)
            {
                to.ToolID = obj.ToolID;
            }
        }

        /// <summary>
        /// The lookup is by Id only, so an existing target row with that Id is overwritten field by
        /// field, whatever its Name or GUID holds.
        /// </summary>
        internal static void Copy(
            this XrefSystem obj, 
            ISparx db)
        {
            // Find the desired XrefSystem
            var to = db.Xrefsystems
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            if (to == null)
            {
                to = new XrefSystem
                {
                    Id = obj.Id
                };
                db.Xrefsystems.Add(to);
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<XrefSystem> obj, 
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }
    }
}
