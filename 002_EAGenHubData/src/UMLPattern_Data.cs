/*
 * Copies UML pattern rows from a source object into the target context. The lookup-by-Id overload
 * reuses a tracked row or adds one, then hands both rows to the field copier. That copier writes
 * PatternCategory, PatternName, Style, Notes, PatternXML and Version only where they differ. The
 * collection overload repeats this for each pattern, and the changes stay pending for the caller
 * to save.
 */
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class UMLPattern_Data
    {
        /// <summary>
        /// Each property is compared with a plain !=, so a null and a non-null value count as
        /// different and the null is copied across too.
        /// </summary>
        internal static void Copy(
            this UMLPattern obj,
            UMLPattern to)
        {
            if (obj.PatternCategory != to.PatternCategory)
            {
                to.PatternCategory = obj.PatternCategory;
            }
            if (obj.PatternName != to.PatternName)
            {
                to.PatternName = obj.PatternName;
            }
            if (obj.Style != to.Style)
            {
                to.Style = obj.Style;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.PatternXML != to.PatternXML)
            {
                to.PatternXML = obj.PatternXML;
            }
            if (obj.Version != to.Version)
            {
                to.Version = obj.Version;
            }
        }

        internal static void Copy(
            this UMLPattern obj,
            ISparx db)
        {
            // Find the desired UMLPattern
            var to = db.UMLPatterns
                        .Where(r => r.Id == obj.Id)
                        .FirstOrDefault();
            // Like users and xrefs, the new pattern takes the source Id.
            if (to == null)
            {
                to = new UMLPattern { Id = obj.Id };
                db.UMLPatterns.Add(to);
            }

            // Update properties
            Copy(obj, to);
        }

        internal static void Copy(
            this ICollection<UMLPattern> obj, 
            ISparx db)
        {
            foreach (var e in obj.ToArray())
            {
                Copy(e, db);
            }
        }
    }
}
