/*
 * Copies object test records, keyed by element id, Test and TestClass, into a target ISparx store.
 * The field-level Copy writes only the fields that differ. The single-record and collection
 * overloads first find or create the matching target row and then call it. Load joins every source
 * row to its mapped target element and does the same in bulk. New rows get their key fields set
 * and are added to db.ObjectTests before their other fields are copied.
 */
using System;
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
    static class ObjectTest_Data
    {
        /// <summary>
        /// ElementId, Test and TestClass are not copied here, so callers set them on new rows; each
        /// other property is assigned only when its value differs.
        /// </summary>
        internal static void Copy(this IObjectTest obj, IObjectTest to)
        {
            if (obj.TestType != to.TestType)
            {
                to.TestType = obj.TestType;
            }
            if (obj.Notes != to.Notes)
            {
                to.Notes = obj.Notes;
            }
            if (obj.InputData != to.InputData)
            {
                to.InputData = obj.InputData;
            }
            if (obj.AcceptanceCriteria != to.AcceptanceCriteria)
            {
                to.AcceptanceCriteria = obj.AcceptanceCriteria;
            }
            if (obj.Status != to.Status)
            {
                to.Status = obj.Status;
            }
            if (obj.DateRun != to.DateRun)
            {
                to.DateRun = obj.DateRun;
            }
            if (obj.Results != to.Results)
            {
                to.Results = obj.Results;
            }
            if (obj.RunBy != to.RunBy)
            {
                to.RunBy = obj.RunBy;
            }
            if (obj.CheckBy != to.CheckBy)
            {
                to.CheckBy = obj.CheckBy;
            }
        }
        /// <summary>
        /// Finds the element's test with the same Test and TestClass, or creates and adds one, then
        /// copies the fields; nothing is saved here.
        /// </summary>
        internal static void Copy(this IObjectTest obj, ISparx db, IElement element)
        {
            var old = db.ObjectTests.Where(r => r.ElementId == element.Id && r.Test == obj.Test && r.TestClass == obj.TestClass).FirstOrDefault();
            if (old == null)
            {
                old = db.CreateObjectTest();
                old.ElementId = element.Id;
                old.Test = obj.Test;
                old.TestClass = obj.TestClass;
                db.ObjectTests.Add(old);
            }
            obj.Copy(old);
        }
        internal static void Copy(this ICollection<IObjectTest> obj, ISparx db, IElement element, bool master = false)
        {
            // Groups the element's existing tests by Test joined with TestClass.ToString() and
            // keeps the first of each group, so ToDictionary never sees a repeated key.
            var old = db.ObjectTests.Where(r => r.ElementId == element.Id).ToLookup(p => p.Test + p.TestClass.ToString()).Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.Test + p.TestClass.ToString());
            // Iterates over a ToArray snapshot of the incoming collection.
            foreach (var x in obj.ToArray())
            {
                IObjectTest toobj;
                var key = x.Test + x.TestClass.ToString();
                if (!old.ContainsKey(key))
                {
                    toobj = db.CreateObjectTest();
                    toobj.ElementId = element.Id;
                    toobj.Test = x.Test;
                    toobj.TestClass = x.TestClass;
                    db.ObjectTests.Add(toobj);
                    // Each new row is saved at once, before its fields are copied.
                    db.SaveChanges();
                }
                else
                {
                    toobj = old[key];
                }
                x.Copy(toobj);
            }
            // With master set, existing rows whose key is absent from the incoming collection are
            // removed, but the removal is not saved here.
            if (master)
            {
                var keys = obj.Select(r => r.Test + r.TestClass.ToString()).ToDictionary(p => p);
                db.ObjectTests.RemoveRange(old.Where(r => !keys.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }
        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (var x = new LoadTimer("Loading Tests", sourceDb.Repository, db.Repository))
                {
                    // Inner join: tests of source elements with no entry in elementMap are
                    // skipped, and each match carries its target element id in e.To.
                    var f = from s in sourceDb.ObjectTests.OrderBy(r => new { r.ElementId, r.Test, r.TestClass }).ToArray()
                            join e in elementMap on s.ElementId equals e.From
                            select new { s, e };
                    // Left join on mapped id, Test and TestClass; y is null when the target has no
                    // such test.
                    var t = from a in f
                            join q in db.ObjectTests.OrderBy(r => new {r.ElementId, r.Test, r.TestClass }).ToArray()
                            on new { ElementId = a.e.To, a.s.Test, a.s.TestClass } equals new { ElementId = q.ElementId, q.Test, q.TestClass } into u
                            from y in u.DefaultIfEmpty()
                            select new { a.s, t = y, a.e };
                    foreach (var item in t)
                    {
                        // A null match creates a row under the mapped element and counts it as
                        // new; otherwise the existing row is overwritten and counted as synced.
                        if (item.t == null)
                        {
                            x.New();
                            var newObj = db.CreateObjectTest();
                            newObj.ElementId = item.e.To;
                            newObj.Test = item.s.Test;
                            newObj.TestClass = item.s.TestClass;
                            db.ObjectTests.Add(newObj);
                            item.s.Copy(newObj);
                        }
                        else
                        {
                            x.Sync();
                            item.s.Copy(item.t);
                        }
                    }
                    x.Msg("Save");
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Logs the failure, then rethrows so the caller still sees it.
                Log.Error(ex, "Element");
                throw;
            }
        }
    }
}
