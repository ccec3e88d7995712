/*
 * Mirrors Lock records into an ISparx store, either one at a time by Id through Copy or in bulk
 * through Load. Load reads source and target locks into memory and left-joins them on Id. It
 * updates matched targets in place and collects unmatched ones for a single AddRange and
 * SaveChanges, while a LoadTimer logs the counts.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Lock_Data
  {
    internal static void Copy(this Lock obj, Lock to)
    {
      if (obj.UserID != to.UserID) { to.UserID = obj.UserID; }
      if (obj.GroupID != to.GroupID) { to.GroupID = obj.GroupID; }
      if (obj.EntityType != to.EntityType) { to.EntityType = obj.EntityType; }
      if (obj.Timestamp != to.Timestamp) { to.Timestamp = obj.Timestamp; }
      if (obj.LockType != to.LockType) { to.LockType = obj.LockType; }
    }
    internal static void Copy(this Lock obj, ISparx db)
    {
      var to = db.Locks.Where(r => r.Id == obj.Id).FirstOrDefault();
      if (to == null)
      {
        to = new Lock { Id = obj.Id };
        db.Locks.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<Lock> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
    internal static void Load(ISparx db, ISparx sourceDb, int sizeHint)
    {
      try
      {
        var toAdd = new List<Lock>();
        using (LoadTimer timer = new LoadTimer("Loading Locks", sourceDb.Repository, db.Repository))
        {
          // GroupJoin plus SelectMany over DefaultIfEmpty forms a left outer join: every source
          // lock appears, with t null when the target has no such Id. Example: source Ids 1, 2, 3
          // and target Id 2 give New 2 and Sync 1. Target rows absent from the source are left
          // untouched.
          foreach (var item in sourceDb.Locks
                                .OrderBy(r => r.Id)
                                .ToArray()
               .GroupJoin(db.Locks
                                  .OrderBy(r => r.Id)
                                  .ToArray(),
                          s => s.Id,
                          j => j.Id,
                          (s, q) => new { s, q })
               .SelectMany
                          (a => a.q.DefaultIfEmpty(),
                          (a, t) => new { a.s, t }))
          {
            if (item.t == null)
            {
              timer.New();
              var newItem = new Lock();
              newItem.Id = item.s.Id;
              item.s.Copy(newItem);
              toAdd.Add(newItem);
            }
            else
            {
              timer.Sync();
              item.s.Copy(item.t);
            }
          }
          timer.Msg("Bulk Add");
          db.Locks.AddRange(toAdd);
          timer.Msg("Save");
          db.SaveChanges();
        }
      }
      catch (System.Exception e)
      {
        // Logs with entity validation detail and rethrows, so the caller still sees the failure.
        Log.Error(e, "Element");
        throw;
      }
    }
  }

}
