using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Model;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Quartz;
using Serilog;

namespace EA.Gen.Hub.Script
{
  /// <summary>
  /// What the trigger scripts share as Quartz jobs: reading the job data, opening the repository
  /// and finding the elements an event names.
  /// </summary>
  internal static class ScriptJob
  {
    /// <summary>
    /// An event job (with a GUID) runs ExecuteTrigger, a scheduled job ExecuteAll. Errors are logged
    /// and swallowed so the scheduler keeps running.
    /// </summary>
    internal static System.Threading.Tasks.Task Run(ITriggerScript script, IJobExecutionContext context)
    {
      var data = context.MergedJobDataMap;
      var repo = data["Repo"] as string;
      try
      {
        if (data.ContainsKey("GUID"))
          script.ExecuteTrigger((ElementClass)data["ElementClass"], repo, data["GUID"] as string);
        else
          script.ExecuteAll(repo, Convert.ToBoolean(data["OnlyModified"]));
      }
      catch (Exception ex)
      {
        Log.Error(ex, "{0} failed for {1}", script.GetType().Name, repo);
      }
      return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// Opens the repository by its connection name, as the hub's connections do.
    /// </summary>
    internal static Sparx Open(string repo)
    {
      var db = new Sparx(repo, true);
      db.Configuration.ValidateOnSaveEnabled = false;
      return db;
    }

    internal const string PathsMetric = "Paths";
    internal const string LongestPathMetric = "Longest Path";
    internal const string PathLengthMetric = "Path Length";
    internal const string PathTag = "Pathwise Complexity";
    internal const string PathIssue = "High pathwise complexity";

    /// <summary>
    /// The diagrams an element owns.
    /// </summary>
    internal static Diagram[] Diagrams(Sparx db, Element e) => db.Diagrams.Where(d => d.ParentID == e.Id).ToArray();

    /// <summary>
    /// Measures the element an event names (a diagram names its owning element) and saves.
    /// </summary>
    internal static void MeasureOne(string repo, ElementClass elementClass, string guid, Action<Element, Sparx> measure)
    {
      using (Sparx db = Open(repo))
      {
        Element e = elementClass == ElementClass.Diagram
          ? db.Diagrams.Where(d => d.GUID == guid).Join(db.Elements, d => d.ParentID, x => x.Id, (d, x) => x).FirstOrDefault()
          : db.Elements.Where(x => x.GUID == guid).FirstOrDefault();
        if (e == null)
          return;
        measure(e, db);
        db.SaveChanges();
      }
    }

    /// <summary>
    /// Writes the three path metrics of a measure (paths, longest, total) onto the element, unless
    /// it found no path.
    /// </summary>
    internal static void WritePaths(Tuple<int, int, int> measured, Func<string, ObjectMetric> metric)
    {
      if (measured.Item1 == 0)
        return;
      metric(PathsMetric).EValue = measured.Item1;
      metric(LongestPathMetric).EValue = measured.Item2;
      metric(PathLengthMetric).EValue = measured.Item3;
    }

    /// <summary>
    /// The issue filed on an element whose path count is high.
    /// </summary>
    internal static ObjectProblem NewPathIssue(int elementId) =>
      new ObjectProblem { ElementId = elementId, Problem = PathIssue, ProblemType = "Issue", DateReported = DateTime.Now, Status = "New" };

    /// <summary>
    /// Classifies each measured element's path count against the mean plus or minus one standard
    /// deviation: its Pathwise Complexity tag says High, Normal or Low, and a High element gets the
    /// issue once.
    /// </summary>
    internal static void ClassifyPaths(Sparx db, Element[] measured,
      FSharpFunc<double, FSharpFunc<Tuple<int, double>, double>> sum,
      Func<double, FSharpFunc<double, FSharpFunc<Tuple<int, double>, double>>> squaredDeviation,
      Func<double, double, double, string> classify,
      Func<FSharpMap<int, ObjectProperty>, FSharpFunc<Tuple<int, double>, bool>> hasTag,
      Func<FSharpMap<int, ObjectProperty>, FSharpFunc<Tuple<int, double>, bool>> lacksTag,
      FSharpFunc<Tuple<int, ObjectProblem>, Unit> issue)
    {
      Tuple<int, double>[] values = measured.SelectMany(e => e.Metrics.Where(m => m.Metric == PathsMetric && m.EValue.HasValue).Select(m => Tuple.Create(e.Id, m.EValue.Value))).ToArray();
      if (values.Length == 0)
        return;
      double average = SeqModule.Fold(sum, 0d, values) / values.Length;
      double deviation = Math.Sqrt(SeqModule.Fold(squaredDeviation(average), 0d, values) / values.Length);
      Func<Tuple<int, double>, string> level = v => classify(average - deviation, average + deviation, v.Item2);
      FSharpMap<int, ObjectProperty> tags = MapModule.OfSeq(db.ObjectProperties.Where(p => p.Property == PathTag && p.ElementId.HasValue).AsEnumerable().Select(p => Tuple.Create(p.ElementId.Value, p)));
      foreach (var v in values.Where(hasTag(tags).Invoke))
        tags[v.Item1].Value = level(v);
      foreach (var v in values.Where(lacksTag(tags).Invoke))
        db.ObjectProperties.Add(new ObjectProperty { ElementId = v.Item1, Property = PathTag, Value = level(v), GUID = "{" + Guid.NewGuid() + "}" });
      foreach (var v in values.Where(v => level(v) == "High"))
        issue.Invoke(Tuple.Create(v.Item1, db.ObjectProblems.Where(p => p.ElementId == v.Item1 && p.Problem == PathIssue).FirstOrDefault()));
    }

    /// <summary>
    /// Runs the check on the elements an event names, or on every element when there is no GUID,
    /// and saves once.
    /// </summary>
    internal static void Check(string repo, ElementClass elementClass, string guid, Action<Element, Sparx> check)
    {
      using (Sparx db = Open(repo))
      {
        foreach (Element e in guid == null ? db.Elements.ToArray() : Elements(db, elementClass, guid))
          check(e, db);
        db.SaveChanges();
      }
    }

    /// <summary>
    /// The element itself, the elements of a package, or the elements shown on a diagram.
    /// </summary>
    internal static IEnumerable<Element> Elements(Sparx db, ElementClass elementClass, string guid)
    {
      switch (elementClass)
      {
        case ElementClass.Package:
          return db.Packages.Where(p => p.GUID == guid).SelectMany(p => p.Elements).ToArray();
        case ElementClass.Diagram:
          return db.Diagrams.Where(d => d.GUID == guid).SelectMany(d => d.Elements.Select(o => o.Element)).ToArray();
        default:
          return db.Elements.Where(e => e.GUID == guid).ToArray();
      }
    }
  }
}
