/*
 * Copies element file attachments between two ISparx databases, matching rows on owning element id
 * and file name. The Copy overloads find or create the target row and then copy only the
 * descriptive fields, never the key fields. Load maps source element ids through elementMap,
 * updates matched target rows, adds missing ones and saves once at the end.
 */
using EA.Gen.Model;


using System;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data {
    internal static class ObjectFile_Data {
        /// <summary>
        /// Writes Type, Note, FileSize and FileDate only where they differ; ElementId and FileName
        /// are left as they are.
        /// </summary>
        internal static void Copy(this IObjectFile obj, IObjectFile to) {
            if (obj.Type != to.Type)
                to.Type = obj.Type;
            if (obj.Note != to.Note)
                to.Note = obj.Note;
            if (obj.FileSize != to.FileSize)
                to.FileSize = obj.FileSize;
            if (obj.FileDate != to.FileDate)
                to.FileDate = obj.FileDate;
        }

        internal static void Copy(this IObjectFile obj, ISparx db, IElement element) {
            // Creates a row when none matches but does not save, so the caller must call
            // SaveChanges.
            var to = db.ObjectFiles.Where(r => r.ElementId == element.Id && r.FileName == obj.FileName).FirstOrDefault();
            if (to == null) {
                to = db.CreateObjectFile();
                to.ElementId = element.Id;
                to.FileName = obj.FileName;
                db.ObjectFiles.Add(to);
            }
            Copy(obj, to);
        }

        internal static void Copy(this ICollection<IObjectFile> obj, ISparx db, IElement element, bool master = false) {
            // Keeps the first existing row per file name, so duplicate target rows past the first
            // are neither updated nor removed.
            var objects = db.ObjectFiles.Where(r => r.ElementId == element.Id).ToLookup(p => p.FileName).Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.FileName);
            foreach (var i in obj.ToArray()) {
                IObjectFile to;
                if (!objects.ContainsKey(i.FileName)) {
                    to = db.CreateObjectFile();
                    to.ElementId = element.Id;
                    to.FileName = i.FileName;
                    db.ObjectFiles.Add(to);
                    // Each new row is saved at once, while updates and removals wait for a later
                    // save.
                    db.SaveChanges();
                }
                else {
                    to = objects[i.FileName];
                }
                Copy(i, to);
            }
            if (master) {
                // ToDictionary throws if obj holds the same file name twice.
                var nobj = obj.Select(r => r.FileName).ToDictionary(p => p);
                db.ObjectFiles.RemoveRange(objects.Where(r => !nobj.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap) {
            try {
                using (var timer = new LoadTimer("Loading Files", sourceDb.Repository, db.Repository)) {
                    // The inner join drops source files whose ElementId has no map entry; for
                    // example, From 5 To 12 sends element 5's files to element 12.
                    var objs = from s in sourceDb.ObjectFiles.OrderBy(r => new { r.ElementId, r.FileName }).ToArray() join e in elementMap on s.ElementId equals e.From select new { s, e };
                    var objFromDb = db.ObjectFiles.OrderBy(r => new { r.ElementId, r.FileName }).ToArray();
                    // A left join, so a null t means the target has no such file yet.
                    var objsToDb = from a in objs join t in objFromDb on new { ElementId = a.e.To, a.s.FileName } equals new { t.ElementId, t.FileName } into tg from q in tg.DefaultIfEmpty() select new { a.s, t = q, a.e };
                    foreach (var k in objsToDb) {
                        if (k.t == null) {
                            timer.New();
                            var to = db.CreateObjectFile();
                            to.ElementId = k.e.To;
                            to.FileName = k.s.FileName;
                            db.ObjectFiles.Add(to);
                            Copy(k.s, to);
                        }
                        else {
                            timer.Sync();
                            Copy(k.s, k.t);
                        }
                    }
                    timer.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception ex) {
                Log.Error(ex, "Element");
                throw;
            }
        }
    }
}
