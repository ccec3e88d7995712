/*
 * Copies diagram types from one ISparx store into another, matching rows by DiagramTypeCode. The
 * collection overload hands each item to the per-item overload, which finds or creates the target
 * row and then uses the field copier to write Name and Package_ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class DiagramType_Data
    {
        internal static void Copy(this IDiagramType obj, IDiagramType to)
        {
            if (obj.Name != to.Name)
            {
                to.Name = obj.Name;
            }
            if (obj.Package_ID != to.Package_ID)
            {
                to.Package_ID = obj.Package_ID;
            }
        }

        /// <summary>
        /// A missing target is created holding only its code and saved at once, before its fields
        /// are copied; when deep is set, obj.diagram is also passed to its own Copy.
        /// </summary>
        internal static void Copy(this IDiagramType obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb, bool deep = false)
        {
            IDiagramType t = db.DiagramTypes.Where(r => r.DiagramTypeCode == obj.DiagramTypeCode).FirstOrDefault();
            if (t == null)
            {
                t = db.CreateDiagramType();
                t.DiagramTypeCode = obj.DiagramTypeCode;
                db.DiagramTypes.Add(t);
                db.SaveChanges();
            }
            Copy(obj, t);
            if (deep)
            {
                obj.diagram.Copy(db, filter, sourceDb);
            }
        }

        internal static void Copy(this ICollection<IDiagramType> obj, ISparx db, Func<IProjectEntity, ISparx, bool> filter, ISparx sourceDb)
        {
            // The collection overload never sets deep, so each item gets the shallow copy.
            foreach (var item in obj.ToArray())
            {
                Copy(item, db, filter, sourceDb);
            }
        }
    }
}
