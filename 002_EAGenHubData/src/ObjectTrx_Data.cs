/*
 * Synchronises object transaction records, keyed by element id, TRX and TRXType, from a source
 * into a target ISparx store. Every overload first finds or creates the matching target record,
 * then calls the two-record Copy to transfer the data fields. The collection overload can also
 * delete target records, and Load maps records across elements through an IdMap table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EA.Gen.Model;


namespace EA.Gen.Hub.Data
{
    static class ObjectTrx_Data
    {
        /// <summary>
        /// Only Weight and Notes are transferred, never key fields, and each is assigned only when
        /// it differs, so an identical pair causes no writes.
        /// </summary>
        internal static void Copy(this IObjectTrx obj, IObjectTrx to)
        {
            
            
            if (obj.Weight != to.Weight) to.Weight = obj.Weight;
            
            if (obj.Notes != to.Notes) to.Notes = obj.Notes;
            
        }

        internal static void Copy(this IObjectTrx obj, ISparx db, IElement element)
        {
            // The match uses the element's id plus the source's TRX and TRXType; if several target
            // rows match, the first is used.
            var to = db.ObjectTrxs.Where(r => r.ElementId == element.Id
                                        && r.TRX == obj.TRX &&
                                        r.TRXType == obj.TRXType)
                .FirstOrDefault();
            
            // A new record needs its key fields set here because the field copy below never
            // touches them.
            if (to == null)
            {
                to = db.CreateObjectTrx();
                to.ElementId = element.Id;
                to.TRX = obj.TRX;
                to.TRXType = obj.TRXType;
                db.ObjectTrxs.Add(to);
            }
            
            Copy(obj, to);
            
        }

        internal static void Copy(this ICollection<IObjectTrx> obj, ISparx db, IElement element, bool master = false)
        {
            // These are the element's existing records, indexed by the concatenated TRX+TRXType
            // key; if the store holds duplicates of a key, only the first is kept.
            var dbSource = db.ObjectTrxs
                .Where(r => r.ElementId == element.Id)
                .ToLookup(p => p.TRX+p.TRXType)
                .Where(e => e.Count() > 0)
                .Select(e => e.First())
                .ToDictionary(p => p.TRX+p.TRXType);
                
            foreach (var o in obj.ToArray())
            {
                IObjectTrx property;
                var key = o.TRX+o.TRXType;
                // The dictionary is not updated with new records, so two incoming items sharing a
                // key each create their own record.
                if (!dbSource.ContainsKey(key))
                {
                    property = db.CreateObjectTrx();
                    property.ElementId = element.Id;
                    property.TRX = o.TRX;
                    property.TRXType = o.TRXType;
                    db.ObjectTrxs.Add(property);
                }
                else
                {
                    property = dbSource[key];
                }
                
                Copy(o, property);
            }

            // In master mode the incoming collection is authoritative: the element's target
            // records whose key is absent from it are removed, and ToDictionary requires incoming
            // keys to be distinct.
            if (master)
            {
                var keys = obj.Select(r => r.TRX + r.TRXType).ToDictionary(p => p);
                db.ObjectTrxs.RemoveRange(dbSource.Where(r => !keys.ContainsKey(r.Key))
                    .Select(r => r.Value));
            }
        }

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
        {
            try
            {

                using (var timer = new LoadTimer("Loading Trx", sourceDb.Repository, db.Repository))
                {
                    // This is an inner join on the map, so source records whose element has no
                    // IdMap entry are skipped.
                    var source = from s in sourceDb.ObjectTrxs.OrderBy(r => new { r.ElementId, r.TRX, r.TRXType }).ToArray()
                                 join e in elementMap on s.ElementId equals e.From
                                 select new { s, e };

                    // The left join matches on mapped element id, TRX and TRXType, and t is null
                    // when the target lacks the record.
                    var target = from a in source
                                 join j in db.ObjectTrxs.OrderBy(r => new { r.ElementId, r.TRX, r.TRXType }).ToArray()
                                     on new { ElementId = a.e.To, TRX = a.s.TRX, TRXType = a.s.TRXType } equals new { ElementId = j.ElementId, TRX = j.TRX, TRXType = j.TRXType } into q
                                 from t in q.DefaultIfEmpty()
                                 select new { a.s, t, a.e };
                    
                        foreach (var r in target)
                        {
                            if (r.t == null)
                            {
                                timer.New();
                                var to = db.CreateObjectTrx();
                                to.ElementId = r.e.To;
                                to.TRX = r.s.TRX;
                                to.TRXType = r.s.TRXType;
                                db.ObjectTrxs.Add(to);
                                Copy(r.s,to);
                            }
                            else
                            {
                                timer.Sync();
                                Copy(r.s, r.t);
                            }

                        }

                    timer.Msg("Save");
                    // All inserts and updates are persisted by this one SaveChanges after the
                    // loop.
                    db.SaveChanges();
                }
            }
            catch (Exception error)
            {
                // The exception is logged and then rethrown, so the caller still sees the failure.
                Log.Error(error, "Element");
                throw;
            }
        }
    }
}
