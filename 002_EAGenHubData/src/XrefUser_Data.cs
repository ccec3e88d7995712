/*
 * Copies user cross-reference rows into the target context, matching them on Id. Copy(obj, to)
 * brings over thirteen fields, from Name through ToolID, and skips the GUID. Copy(obj, db) finds
 * the target by Id, creates one with the source Id when none exists, and then runs that field
 * copy. The collection overload calls it for each row, and new rows and edits stay pending in the
 * context until it is saved.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class XrefUser_Data
    {
        internal static void Copy(
            this XrefUser obj, 
            XrefUser to)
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

        internal static void Copy(
            this XrefUser obj, 
            ISparx db)
        {
            // Find the desired XrefUser
            var to = db.Xrefusers
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            // A new row starts with only its Id set, so every other value it gets, apart from the
            // GUID, comes from the field copy that follows.
            if (to == null)
            {
                to = new XrefUser
                {
                    Id = obj.Id
                };
                db.Xrefusers.Add(to);
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<XrefUser> obj, 
            ISparx db)
        {
            // ToArray snapshots the collection before the loop starts.
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }
    }
}
