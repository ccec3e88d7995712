using System;
using System.Collections.Generic;
using System.Linq;

using EA.Gen.Model;


namespace EA.Gen.Hub.Data
{

     static class ObjectProblem_Data
    {
        internal static void Copy(this IObjectProblem obj, IObjectProblem to)
        {
            // Only fields that differ are assigned, so unchanged rows are not marked as modified.
            if (obj.ProblemType != to.ProblemType) to.ProblemType = obj.ProblemType;
            if (obj.DateReported != to.DateReported) to.DateReported = obj.DateReported;
            if (obj.Status != to.Status) to.Status = obj.Status;
            if (obj.ProblemNotes != to.ProblemNotes) to.ProblemNotes = obj.ProblemNotes;
            if (obj.ReportedBy != to.ReportedBy) to.ReportedBy = obj.ReportedBy;
            if (obj.ResolvedBy != to.ResolvedBy) to.ResolvedBy = obj.ResolvedBy;
            if (obj.DateResolved != to.DateResolved) to.DateResolved = obj.DateResolved;
            if (obj.Version != to.Version) to.Version = obj.Version;
            if (obj.ResolverNotes != to.ResolverNotes) to.ResolverNotes = obj.ResolverNotes;
            if (obj.Priority != to.Priority) to.Priority = obj.Priority;
            if (obj.Severity != to.Severity) to.Severity = obj.Severity;
        }
        internal static void Copy(this IObjectProblem obj, ISparx db, IElement element)
        {
            // Finds the target problem by element and Problem name, creating it if it is missing.
            IObjectProblem e = db.ObjectProblems.Where(r => r.ElementId == element.Id && r.Problem == obj.Problem).FirstOrDefault();
            if (e == null)
            {
                e = db.CreateObjectProblem();
                e.ElementId = element.Id;
                e.Problem = obj.Problem;
                db.ObjectProblems.Add(e);
            }
            obj.Copy(e);
        }
        internal static void Copy(this ICollection<IObjectProblem> obj, ISparx db, IElement element, bool master = false)
        {
            // Rows with a null or empty Problem or ProblemType are ignored, and only the first row
            // per Problem is kept, so any duplicates beyond it are neither updated nor removed.
            Dictionary<string, IObjectProblem> d = db.ObjectProblems.Where(r => r.ElementId == element.Id && r.Problem != null && r.ProblemType != null && r.Problem != "" && r.ProblemType != "")
                .ToLookup(p => p.Problem)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.Problem);
            foreach (var x in obj.ToArray())
            {
                IObjectProblem nw;
                if (!d.ContainsKey(x.Problem))
                {
                    nw = db.CreateObjectProblem();
                    nw.ElementId = element.Id;
                    nw.Problem = x.Problem;
                    db.ObjectProblems.Add(nw);
                    // Each new problem is saved as soon as it is added, before its values are
                    // copied. The copied values are saved only by a later SaveChanges.
                    db.SaveChanges();
                }
                else nw = d[x.Problem];
                x.Copy(nw);
            }
            if(master)
            {
                // ToDictionary throws if the incoming collection names the same Problem twice.
                Dictionary<string, string> rm = obj.Select(r => r.Problem).ToDictionary(p => p);
                // In master mode, stored problems whose Problem is absent from the given collection
                // are removed. Nothing is saved here, so the removal takes effect on the caller's
                // next SaveChanges.
                db.ObjectProblems.RemoveRange(d.Where(r => !rm.ContainsKey(r.Key)).Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {
                using (LoadTimer timer = new LoadTimer("Loading Problems", sourceDb.Repository, db.Repository))
                {
                    IQueryable<IObjectProblem> list1 = sourceDb.ObjectProblems.Where(r => r.Problem != null && r.ProblemType != null && r.Problem != "" && r.ProblemType != "");
                    var source = list1.OrderBy(r => new { r.ElementId, r.ProblemType }).ToArray();
                    // Source problems whose element has no entry in elementMap are dropped by this
                    // inner join and never copied.
                    var join1 = source.Join(elementMap, s => s.ElementId, e => e.From, (s, e) => new { s, e });
                    IQueryable<IObjectProblem> list2 = db.ObjectProblems.Where(r => r.Problem != null && r.ProblemType != null && r.Problem != "" && r.ProblemType != "");
                    var destination = list2.OrderBy(r => new { r.ElementId, r.ProblemType }).ToArray();
                    // Each mapped source problem is matched on target element, Problem and
                    // ProblemType; when nothing matches, one row is produced with a null target and
                    // a new problem is created for it.
                    var join = join1.GroupJoin(destination,
                        a => new { ElementId = a.e.To, a.s.Problem, a.s.ProblemType },
                        t => new { t.ElementId, t.Problem, t.ProblemType },
                        (a, q) => new { a, q }).SelectMany(p => p.q.DefaultIfEmpty(), (a, t) => new { s = a.a.s, t, e = a.a.e });
                    foreach (var i in join)
                    {
                        if (i.t == null)
                        {
                            timer.New();
                            IObjectProblem problem = db.CreateObjectProblem();
                            problem.ElementId = i.e.To;
                            problem.Problem = i.s.Problem;
                            problem.ProblemType = i.s.ProblemType;
                            db.ObjectProblems.Add(problem);
                            i.s.Copy(problem);
                        }
                        else
                        {
                            timer.Sync();
                            i.s.Copy(i.t);
                        }
                    }
                    timer.Msg("Save");
                    // All creations and updates are committed in a single save at the end.
                    db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown, so the caller still sees the exception.
                Log.Error(e, "Element");
                throw;
            }
        }
    }

}
