using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Model;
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
