/*
 * Copies operation parameters from one database into another, matching them by GUID. Load goes
 * through the source parameters whose operation is in the id map. It updates matching target rows
 * in place, bulk-adds the missing ones, then saves once. The collection Copy syncs a single
 * operation's parameters, and in master mode it also deletes target parameters that are gone from
 * the source. Get finds a parameter by GUID, or adds a new one under the given operation id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
	internal static class OperationParam_Data
	{
		/// <summary>
		/// Assigns only the fields that differ. Name, GUID and OperationId are not copied here, so
		/// callers must set them.
		/// </summary>
		internal static void Copy(this IOperationParam obj, IOperationParam to)
		{
			if (obj.Type != to.Type)
			{
				to.Type = obj.Type;
			}

			if (obj.Default != to.Default)
			{
				to.Default = obj.Default;
			}

			if (obj.Notes != to.Notes)
			{
				to.Notes = obj.Notes;
			}

			if (obj.Pos != to.Pos)
			{
				to.Pos = obj.Pos;
			}

			if (obj.Const != to.Const)
			{
				to.Const = obj.Const;
			}

			if (obj.Style != to.Style)
			{
				to.Style = obj.Style;
			}

			if (obj.Kind != to.Kind)
			{
				to.Kind = obj.Kind;
			}

			if (obj.Classifier != to.Classifier)
			{
				to.Classifier = obj.Classifier;
			}

			if (obj.StyleEx != to.StyleEx)
			{
				to.StyleEx = obj.StyleEx;
			}
		}

		internal static void Copy(this IOperationParam obj, ISparx db, IOperation operation)
		{
			// Get matches on GUID alone, across all operations; the operation id is used only when
			// it creates a row.
			var to = Get(db, obj.GUID, operation.Id);
			Copy(obj, to);
		}

		internal static void Copy(this ICollection<IOperationParam> obj, ISparx db, ISparx sourceDb,
			IOperation operation, bool master = false)
		{
			// Builds a GUID-keyed map of this operation's target parameters, keeping the first row
			// per GUID so that duplicates cannot make ToDictionary throw.
			var d = db.OperationParams.Where(r => r.OperationId == operation.Id)
				.ToLookup(p => p.GUID)
				.Where(e => e.Count() > 0).Select(e => e.First())
				.ToDictionary(p => p.GUID);
			foreach (var r in obj.ToArray())
			{
				var t = !d.ContainsKey(r.GUID) ? Get(db, r.GUID, operation.Id) : d[r.GUID];
				Copy(r, t);
				r.Xrefs(db, sourceDb, master);
			}

			if (master == false) return;

			var u = obj.Select(r => r.GUID).ToDictionary(r => r, p => p);
			// Deletes this operation's target parameters whose GUID is absent from the source; for
			// target {A,B} and source {A}, B is removed.
			db.OperationParams.RemoveRange(d.Where(r => u.ContainsKey(r.Key) == false).Select(r => r.Value));
		}

		public static IOperationParam Get(ISparx db, string guid, int opId)
		{
			var o = db.OperationParams.Where(r => r.GUID == guid).FirstOrDefault();
			if (o == null)
			{
				o = db.CreateOperationParam();
				o.GUID = guid;
				o.OperationId = opId;
				db.OperationParams.Add(o);
			}

			return o;
		}

		internal static void Load(ISparx db, ISparx sourceDb, IdMap[] operationMap)
		{
			try
			{
				var news = new List<IOperationParam>(operationMap.Length);
				using (var logger = new LoadTimer("Loading Operation Parameters", sourceDb.Repository, db.Repository))
				{
					// The inner join drops parameters of unmapped operations and supplies the
					// target operation id. The GroupJoin with DefaultIfEmpty is a left join on
					// GUID, so t is null when the target has no such parameter.
					foreach (var a in sourceDb.OperationParams
						         .OrderBy(r => r.OperationId)
						         .ToArray()
						         .Join(operationMap, s => s.OperationId, o => o.From, (s, o) => new { s, o })
						         .OrderBy(a => a.s.GUID)
						         .ToArray()
						         .GroupJoin(db.OperationParams.ToArray(), s => s.s.GUID, j => j.GUID, (s, q) => new
							         { s, q })
						         .SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new { a.s, t }))
					{
						if (a.t == null)
						{
							logger.New();
							var param = db.CreateOperationParam();
							param.OperationId = a.s.o.To;
							param.Name = a.s.s.Name;
							param.GUID = a.s.s.GUID;
							Serilog.Log.Verbose("Operation Parameter {0} {1} {2}", param.OperationId, param.Name,
								param.GUID);
							news.Add(param);
							a.s.s.Copy(param);
						}
						else
						{
							logger.Sync();
							a.s.s.Copy(a.t);
							Serilog.Log.Verbose("Operation Parameter Current {0} {1} {2}", a.s.s.OperationId,
								a.s.s.Name,
								a.s.s.GUID);
						}
					}

					logger.Msg("Bulk Add");
					db.OperationParams.BulkAdd(news);
					logger.Msg("Save");
					// One save persists both the in-place updates and the bulk-added rows.
					db.SaveChanges();
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "Element");
				throw;
			}
		}
	}
}
