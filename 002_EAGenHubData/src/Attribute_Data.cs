/*
 * Synchronises Enterprise Architect attributes from a source ISparx repository into a target one,
 * matching rows by GUID. Per-element Copy overloads pull each source attribute into a target row,
 * which is looked up or created through Get. They then carry over constraints, tags and xrefs,
 * and, when master is set, delete target attributes the source no longer has. Load does the same
 * in bulk for all mapped elements and returns source-to-target attribute Id pairs, which LoadAll
 * passes to the constraint and tag loaders.
 */
using System.Linq;

namespace EA.Gen.Hub.Data
{
  using System.Collections.Generic;
  using System.Data.Entity;
  using EA.Gen.Model;

  /// <summary>
  /// Pairs an attribute GUID with a From and a To id.
  /// </summary>
  internal struct AttributetMap
  {
    public string Guid;
    public int    From;
    public int    To;

    public AttributetMap(string guid, int from, int to)
    {
      this.Guid = guid;
      this.From = from;
      this.To = to;
    }
  }

  internal static class Attribute_Data
  {
    /// <summary>
    /// Copies every modelled field from obj onto to, assigning only where the values differ, so
    /// equal fields are left untouched. GUID, ElementId and Id are not copied, so the target keeps
    /// its own identity and owner.
    /// </summary>
    internal static void Copy(this IAttribute obj, IAttribute to)
    {

      if (obj.Name != to.Name)
      {
        to.Name = obj.Name;
      }

      if (obj.Scope != to.Scope)
      {
        to.Scope = obj.Scope;
      }

      if (obj.Stereotype != to.Stereotype)
      {
        to.Stereotype = obj.Stereotype;
      }

      if (obj.Containment != to.Containment)
      {
        to.Containment = obj.Containment;
      }

      if (obj.IsStatic != to.IsStatic)
      {
        to.IsStatic = obj.IsStatic;
      }

      if (obj.IsCollection != to.IsCollection)
      {
        to.IsCollection = obj.IsCollection;
      }

      if (obj.IsOrdered != to.IsOrdered)
      {
        to.IsOrdered = obj.IsOrdered;
      }

      if (obj.AllowDuplicates != to.AllowDuplicates)
      {
        to.AllowDuplicates = obj.AllowDuplicates;
      }

      if (obj.LowerBound != to.LowerBound)
      {
        to.LowerBound = obj.LowerBound;
      }

      if (obj.UpperBound != to.UpperBound)
      {
        to.UpperBound = obj.UpperBound;
      }

      if (obj.Container != to.Container)
      {
        to.Container = obj.Container;
      }

      if (obj.Notes != to.Notes)
      {
        to.Notes = obj.Notes;
      }

      if (obj.Derived != to.Derived)
      {
        to.Derived = obj.Derived;
      }

      if (obj.Pos != to.Pos)
      {
        to.Pos = obj.Pos;
      }

      if (obj.GenOption != to.GenOption)
      {
        to.GenOption = obj.GenOption;
      }

      if (obj.Length != to.Length)
      {
        to.Length = obj.Length;
      }

      if (obj.Precision != to.Precision)
      {
        to.Precision = obj.Precision;
      }

      if (obj.Scale != to.Scale)
      {
        to.Scale = obj.Scale;
      }

      if (obj.Const != to.Const)
      {
        to.Const = obj.Const;
      }

      if (obj.Style != to.Style)
      {
        to.Style = obj.Style;
      }

      if (obj.Classifier != to.Classifier)
      {
        to.Classifier = obj.Classifier;
      }

      if (obj.Default != to.Default)
      {
        to.Default = obj.Default;
      }

      if (obj.Type != to.Type)
      {
        to.Type = obj.Type;
      }

      if (obj.StyleEx != to.StyleEx)
      {
        to.StyleEx = obj.StyleEx;
      }

    }


    /// <summary>
    /// Syncs one attribute into db: Get finds the target by GUID or creates it under element. Then
    /// fields, constraints and tags are copied, with master forced to false for constraints and
    /// tags, while xrefs use the caller's master flag.
    /// </summary>
    internal static void Copy(this IAttribute obj, ISparx db, ISparx sourceDb, IElement element, bool master)
    {
      IAttribute toAttribute = Get(db, obj.GUID, element.Id);

      obj.Copy(toAttribute);

      AttributeConstraint_Data.Copy(obj.Constraints, db, element, toAttribute, false);
      AttributeTag_Data.Copy(obj.Tags, db, toAttribute, false);
      Xref_Data.Xrefs(obj, db, sourceDb, master);
    }

    internal static void Copy(this ICollection<IAttribute> obj, ISparx db, ISparx sourceDb, IElement element, bool master = false)
    {
      // Indexes the element's current target attributes by GUID, keeping the first one per GUID so
      // ToDictionary does not throw on duplicates.
      Dictionary<string, IAttribute> toAttributes = db.Attributes.Where(r => r.ElementId == element.Id)
                                                      .ToLookup(p => p.GUID)
                                                      .Where(e => e.Count() > 0)
                                                      .Select(e => e.First())
                                                      .ToDictionary(p => p.GUID);

      foreach (IAttribute objAttribute in obj.ToArray())
      {
        IAttribute toAttribute;

        // An attribute not under this element falls back to Get, which searches all of db by GUID
        // and may return a row owned by another element.
        if (!toAttributes.ContainsKey(objAttribute.GUID))
        {
          toAttribute = Get(db, objAttribute.GUID, element.Id);
        }
        else
        {
          toAttribute = toAttributes[objAttribute.GUID];
        }

        objAttribute.Copy(toAttribute);

        AttributeConstraint_Data.Copy(objAttribute.Constraints, db, element, toAttribute, master);
        AttributeTag_Data.Copy(objAttribute.Tags, db, toAttribute, false);
        Xref_Data.Xrefs(objAttribute, db, sourceDb, master);
      }

      // In master mode the source collection is authoritative for this element.
      if (master)
      {
        // Source GUIDs must be distinct, or ToDictionary throws.
        Dictionary<string, string> remove = obj.Select(r => r.GUID)
                                               .ToDictionary(p => p, p => p);

        // Removed through Delete, so their constraints and tags go with them.
        toAttributes.Where(r => !remove.ContainsKey(r.Key))
                    .Select(r => r.Value).ToArray().Delete(db);
      }
    }


    /// <summary>
    /// Bulk variant for every attribute whose element appears in elementMap. It left-joins source
    /// attributes to target attributes by GUID, keeps only pairs whose source ElementId maps
    /// through elementMap, creates the missing targets and updates the rest.
    /// </summary>
    internal static IdMap[] Load(ISparx db, ISparx sourceDb, IdMap[] elementMap)
    {
      try
      {
        List<IAttribute> toAttributes = new List<IAttribute>(elementMap.Length);

        using (LoadTimer loadTimer = new LoadTimer("Loading Attribute", sourceDb.Repository, db.Repository))
        {
          // Source rows are read without tracking, since they are only copied from.
          IAttribute[] sourceAttributes = sourceDb.Attributes.AsNoTracking().OrderBy(r => r.GUID).ToArray();

          foreach (var item in sourceAttributes.GroupJoin(db.Attributes.OrderBy(r => r.GUID).ToArray()
                                                        , s => s.GUID, j => j.GUID, (s, q) => new
                                                                                              {
                                                                                                s,
                                                                                                q
                                                                                              })
                                               .SelectMany(a => a.q.DefaultIfEmpty(), (a, t) => new
                                                                                                {
                                                                                                  a,
                                                                                                  t
                                                                                                })
                                               .Join(elementMap, a => a.a.s.ElementId, e => (int?)e.From, (a, e) => new
                                                                                                                    {
                                                                                                                      sourceAttribute = a.a.s,
                                                                                                                      toAttribute     = a.t,
                                                                                                                      e
                                                                                                                    }))
          {
            // No target with this GUID: a new row is made under the mapped target element and
            // queued for the bulk insert rather than added one by one.
            if (item.toAttribute == null)
            {
              loadTimer.New();

              IAttribute newAttribute = db.CreateAttribute();

              newAttribute.GUID      = item.sourceAttribute.GUID;
              newAttribute.ElementId = item.e.To;

              toAttributes.Add(newAttribute);

              item.sourceAttribute.Copy(newAttribute);
            }
            else
            {
              // Existing targets are updated in place and keep their ElementId, even if elementMap
              // maps the source element elsewhere.
              loadTimer.Sync();
              item.sourceAttribute.Copy(item.toAttribute);
            }
          }

          loadTimer.Msg("Bulk Add");
          db.Attributes.BulkAdd(toAttributes);

          loadTimer.Msg("Save");
          // Saving before mapping gives the new rows their target Ids.
          db.SaveChanges();

          loadTimer.Msg("Mapping");

          // Maps source Id to target Id by GUID, for example a source attribute with Id 7 and GUID
          // G, saved in the target as Id 42, yields IdMap(7, 42). Duplicate target GUIDs yield one
          // pair each.
          return sourceAttributes.Join(db.Attributes.ToArray(), s => s.GUID, t => t.GUID, (s, t) => new IdMap(s.Id, t.Id)).ToArray();
        }
      }
      catch (System.Exception e)
      {
        // The error is logged under "Element" and rethrown unchanged.
        Log.Error(e, "Element");
        throw;
      }
    }

    /// <summary>
    /// Attributes must be loaded and saved first, because constraint and tag loading depend on
    /// attMap's target Ids.
    /// </summary>
    internal static void LoadAll(ISparx db, ISparx sourceDb, IdMap[] elementMap)
    {
      IdMap[] attMap = Load(db, sourceDb, elementMap);

      AttributeConstraint_Data.Load(db, sourceDb, elementMap, attMap);
      AttributeTag_Data.Load(db, sourceDb, attMap);
    }

    /// <summary>
    /// Returns the first attribute with this GUID in any element. id is used only when creating
    /// one, and the new row is saved at once so it exists before any later lookup.
    /// </summary>
    internal static IAttribute Get(ISparx db, string guid, int id)
    {
      IAttribute attribute = db.Attributes.Where(r => r.GUID == guid)
                               .FirstOrDefault();

      if (attribute == null)
      {
        attribute           = db.CreateAttribute();
        attribute.GUID      = guid;
        attribute.ElementId = id;
        db.Attributes.Add(attribute);
        db.SaveChanges();
      }

      return attribute;
    }


    /// <summary>
    /// Removes the attribute's constraints and tags together with it. It only marks them for
    /// removal, and the changes take effect at the caller's next SaveChanges.
    /// </summary>
    internal static void Delete(this IAttribute a, ISparx db)
    {
      db.AttributeConstraints.RemoveRange(a.Constraints);
      db.AttributeTags.RemoveRange(a.Tags);
      db.Attributes.Remove(a);
    }

    internal static void Delete(this ICollection<IAttribute> obj, ISparx db)
    {
      
      // Loops over a snapshot array, so the loop is unaffected if removal alters obj.
      foreach (var parameter in obj.ToArray())
      {
      
        Delete(parameter,db);
      
      }
      
    }



  }
}
