/*
 * Mirrors Issue records into an ISparx store, matching on IssueID rather than an Id field and
 * copying twelve fields of code, dates, people, status and classification.
 */
using EA.Gen.Model;
using System.Collections.Generic;
using System.Linq;

namespace EA.Gen.Hub.Data
{
  internal static class Issue_Data
  {
    internal static void Copy(this Issue obj, Issue to)
    {
      // Each field is written only when it differs, so a target already equal to the source
      // receives no assignments at all.
      if (obj.IssueCode != to.IssueCode) { to.IssueCode = obj.IssueCode; }
      if (obj.IssueDate != to.IssueDate) { to.IssueDate = obj.IssueDate; }
      if (obj.Owner != to.Owner) { to.Owner = obj.Owner; }
      if (obj.Status != to.Status) { to.Status = obj.Status; }
      if (obj.Notes != to.Notes) { to.Notes = obj.Notes; }
      if (obj.Resolver != to.Resolver) { to.Resolver = obj.Resolver; }
      if (obj.DateResolved != to.DateResolved) { to.DateResolved = obj.DateResolved; }
      if (obj.Resolution != to.Resolution) { to.Resolution = obj.Resolution; }
      if (obj.Category != to.Category) { to.Category = obj.Category; }
      if (obj.Priority != to.Priority) { to.Priority = obj.Priority; }
      if (obj.Severity != to.Severity) { to.Severity = obj.Severity; }
      if (obj.IssueType != to.IssueType) { to.IssueType = obj.IssueType; }
    }
    internal static void Copy(this Issue obj, ISparx db)
    {
      // FirstOrDefault returns null when no row has this IssueID, which sends control into the add
      // branch.
      var to = db.Issues.Where(r => r.IssueID == obj.IssueID).FirstOrDefault();
      if (to == null)
      {
        to = new Issue();
        db.Issues.Add(to);
      }
      obj.Copy(to);
    }
    internal static void Copy(this ICollection<Issue> obj, ISparx db)
    {
      foreach (var item in obj.ToArray())
      {
        item.Copy(db);
      }
    }
  }

}
