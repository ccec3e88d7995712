/*
 * Copies operation post-conditions from one ISparx store into another, matching rows by owning
 * operation id and PostCondition text. Single-row Copy overwrites Type and Notes. The row-level
 * database Copy finds or creates the target row before copying. The collection Copy applies that
 * to each source item and, when master is set, removes target rows absent from the source. Load
 * maps source operation ids to destination ids through IdMap, inserts or updates each row, and
 * saves once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
	internal static class OperationPost_Data
	{
		#region Copy Single

		/// <summary>
		/// Assigns only fields that differ, leaving equal values untouched on the target.
		/// </summary>
		internal static void Copy(this IOperationPostCondition obj, IOperationPostCondition to)
		{
			if (obj.Type != to.Type) 
				to.Type = obj.Type;
			if (obj.Notes != to.Notes) 
				to.Notes = obj.Notes;
		}

		/// <summary>
		/// The key is the pair (operation id, PostCondition); Type and Notes are payload copied
		/// afterwards.
		/// </summary>
		internal static void Copy(this IOperationPostCondition obj, ISparx db, IOperation operation)
		{
 			var to = db.OperationPostConditions.Where(r => 
				 r.OperationId == operation.Id 
				 && r.PostCondition == obj.PostCondition 
			).FirstOrDefault();
			if (to==null)
			{ // There is no such item on the dst side, so create it
				to = db.CreateOperationPostCondition();
				to.OperationId = operation.Id;
				to.PostCondition = obj.PostCondition;
				db.OperationPostConditions.Add(to);
				// Saving here persists the new row immediately, before its payload is copied.
				db.SaveChanges();
			}
			Copy(obj, to);
		}

		#endregion

		#region Copy Multiple

		internal static void Copy(this ICollection<IOperationPostCondition> obj, ISparx db, IOperation operation, bool master = false)
		{ 
			var toList 			 = db.OperationPostConditions.Where(r => r.OperationId == operation.Id).ToLookup(p => p.PostCondition);
			// Keeps the first row of each PostCondition group, so duplicate destination rows don't
			// make ToDictionary throw.
			var toDictionary 	 = toList.Where(e => e.Count() > 0).Select(e => e.First()).ToDictionary(p => p.PostCondition);

			foreach (var objItem in obj.ToArray())
            {
				
				IOperationPostCondition to;
 				if (!toDictionary.ContainsKey(objItem.PostCondition))
				{ // There is no such item on the dst side, so create it
					to = db.CreateOperationPostCondition();
					to.OperationId = operation.Id;
					to.PostCondition = objItem.PostCondition;
					db.OperationPostConditions.Add(to);
					db.SaveChanges();
				} else {
                    to = toDictionary[objItem.PostCondition];
                }
                Copy(objItem, db, operation);
				
			}

			if (master) { // Remove any items that don't exist on src list
				// ToDictionary throws if the source list holds the same PostCondition twice.
				var objDictionary = obj.Select(r => r.PostCondition).ToDictionary(p=>p);
				db.OperationPostConditions.RemoveRange(toDictionary.Where(r=>!objDictionary.ContainsKey(r.Key)).Select(r=>r.Value));
			}
		}
        #endregion

        internal static void Load(ISparx db, ISparx sourceDb, IdMap[] operationMap)
        {
            try
            {
                using (var t = new LoadTimer($"Loading Operation Posts", sourceDb.Repository, db.Repository))
                {
					var si = sourceDb.OperationPostConditions;
					var di = db.OperationPostConditions;

					// Inner join, so source rows whose OperationId has no IdMap entry are skipped.
					var source = 
						from s in si.OrderBy(r => new { r.OperationId, r.PostCondition }).ToArray()
						join o in operationMap on s.OperationId equals o.From
						select new { s, o };

					var ordered = 
						source
							.Select(a => new {
								k = new { OperationId = a.o.To, a.s.PostCondition }, a
							})
							.OrderBy(a => a.k.OperationId).ThenBy(a => a.k.PostCondition)
							.Select(a => new { a.a.s, a.a.o })
							.ToArray();


                    // Left join on the mapped key: for source operation 5 mapped to 12, t is the
                    // destination row with OperationId 12 and the same PostCondition, or null if
                    // none exists.
                    var dest = 
						from s in ordered
						join j in di.OrderBy(r => new { r.OperationId, r.PostCondition }).ToArray() on 
							new { OperationId = s.o.To, s.s.PostCondition } equals new { j.OperationId, j.PostCondition } into q
						from d in q.DefaultIfEmpty()
						select new { s, t = d };


					foreach (var row in dest)
					{
						if (row.t==null)
						{
							t.New();
							var to = db.CreateOperationPostCondition();
							to.OperationId = row.s.o.To;
							to.PostCondition = row.s.s.PostCondition;
							db.OperationPostConditions.Add(to);
							// The new row's Type and Notes are filled before the single
							// SaveChanges below.
							row.s.s.Copy(to);
						}
						else
						{
							t.Sync();
							row.s.s.Copy(row.t);
						}
					}
					t.Msg("Save");
					db.SaveChanges();
				}
            }
            catch (Exception ex)
            {
                // Logged, then rethrown so the caller still sees the failure.
                Log.Error(ex, "Element");
                throw;
            }
        }
	}
}
