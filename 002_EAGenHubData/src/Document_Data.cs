/*
 * Synchronises Document rows from a source store into a target store, keyed on Id. The field
 * copier writes each differing property across. The single-item and collection overloads find or
 * create one target row per document, while Load reads every source and target document at once,
 * pairs them and saves once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    internal static class Document_Data
    {
        /// <summary>
        /// Each property is assigned only when it differs, so an equal value is not written again.
        /// </summary>
        internal static void Copy(this Document obj, Document to)
        {
            if (obj.DocName != to.DocName)
            {
                to.DocName = obj.DocName;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.Style != to.Style)
            {
                to.Style = obj.Style;
            }
            if (obj.ElementID != to.ElementID)
            {
                to.ElementID = obj.ElementID;
            }
            if (obj.ElementType != to.ElementType)
            {
                to.ElementType = obj.ElementType;
            }
            // This check runs after the plain ElementType copy, so a blank source value is
            // replaced and the target never keeps null or whitespace: a source value of "  " ends
            // up as "-".
            if (obj.ElementType == null || string.IsNullOrWhiteSpace(obj.ElementType))
            {
                to.ElementType = "-";
            }
            if (obj.StrContent != to.StrContent)
            {
                to.StrContent = obj.StrContent;
            }
            if (obj.DocType != to.DocType)
            {
                to.DocType = obj.DocType;
            }
            if (obj.BinContent != to.BinContent)
            {
                to.BinContent = obj.BinContent;
            }
            if (obj.Author != to.Author)
            {
                to.Author = obj.Author;
            }
            if (obj.Version != to.Version)
            {
                to.Version = obj.Version;
            }
            if (obj.IsActive != to.IsActive)
            {
                to.IsActive = obj.IsActive;
            }
            if (obj.Sequence != to.Sequence)
            {
                to.Sequence = obj.Sequence;
            }
            if (obj.DocDate != to.DocDate)
            {
                to.DocDate = obj.DocDate;
            }
        }

        internal static void Copy(this Document obj, ISparx db)
        {
            // A missing document is added with the source Id and filled in place, with no save in
            // this method.
            Document t = db.Documents.Where(r => r.Id == obj.Id).FirstOrDefault();
            if (t == null)
            {
                t = new Document() { Id = obj.Id };
                db.Documents.Add(t);
            }
            Copy(obj, t);
        }

        internal static void Copy(this ICollection<Document> obj, ISparx db)
        {
            foreach (var item in obj.ToArray())
            {
                Copy(item, db);
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb)
        {
            try
            {
                using (var load = new LoadTimer("Loading Documents", sourceDb.Repository, db.Repository))
                {
                    // Source rows are read untracked, and both sides are ordered by Id before they
                    // are paired.
                    var source = sourceDb.Documents.AsNoTracking().OrderBy(r => r.Id).ToArray();
                    var target = db.Documents.OrderBy(r => r.Id).ToArray();

                    List<Document> newObjects = new List<Document>(source.Length);
                    // GroupJoin followed by DefaultIfEmpty forms a left join from source to
                    // target. With source Ids 1, 2, 3 and target Id 2, items 1 and 3 pair with
                    // null and are created, while 2 is updated in place; target rows with no
                    // source match are left alone.
                    foreach (var item in
                        source.GroupJoin(target, s => s.Id, j => j.Id, (s, q) => new { s, q }).
                        SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new { a.s, t }))
                    {
                        if (item.t == null)
                        {
                            load.New();
                            Document newDoc = new Document();
                            newDoc.Id = item.s.Id;
                            item.s.Copy(newDoc);
                            newObjects.Add(newDoc);
                        }
                        else
                        {
                            load.Sync();
                            item.s.Copy(item.t);
                        }
                    }

                    // New documents are added in one batch, and the inserts and updates are then
                    // saved together.
                    load.Msg("Bulk Add");
                    db.Documents.AddRange(newObjects);
                    load.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the caller still sees the failure.
                Log.Error(ex, "Element");
                throw;
            }
        }
    }
}
