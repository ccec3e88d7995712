using System.Linq;
using EA.Gen.Hub.Model;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ServiceTests
  {
    /// <summary>
    /// Starts the service as Program does, waits for its startup change pass of Source to stamp
    /// the route, runs the test, and stops it.
    /// </summary>
    internal static void WithService(System.Action test)
    {
      var service = new Service("EA.Gen.Hub");
      Call(() => { service.Start(); return 0; });
      try
      {
        Assert.True(Sample.Eventually(db => db.SystemParameters.Any(r => r.Property == "Hub.Path.Source-Target" && r.Value != null && r.Value != ""), "Source"));
        test();
      }
      finally
      {
        Call(() => { service.Stop(); return 0; });
      }
    }

    /// <summary>
    /// Runs a WCF step on a thread of its own: under Mono opening a host or making a client call
    /// leaves a completed ambient transaction on the thread, which later database connections
    /// there would refuse.
    /// </summary>
    internal static T Call<T>(System.Func<T> call)
    {
      T result = default(T);
      System.Exception error = null;
      var thread = new System.Threading.Thread(() => { try { result = call(); } catch (System.Exception e) { error = e; } });
      thread.Start();
      thread.Join();
      if (error != null)
        throw error;
      return result;
    }

    [Fact]
    public void ElementChangeOverWcfReachesTarget()
    {
      Repository.Create("Target");
      Repository.Create("Source");
      var s = new Sample("Filtered");
      WithService(() =>
      {
        Call(() => { using (var session = new Session()) session.ElementChange("Filtered", s.B); return 0; });
        Assert.True(Sample.Eventually(db => db.Elements.Any(r => r.GUID == s.B)));
      });
    }

    [Fact]
    public void StartupChangeJobCopiesSourceToTarget()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      var s = new Sample("Source");
      WithService(() =>
      {
        using (var db = new EA.Gen.Model.Sparx("Target", true))
          Assert.True(db.Elements.Any(r => r.GUID == s.A) && db.Diagrams.Any(r => r.GUID == s.Diagram));
      });
    }

    [Fact]
    public void PendingJobsAreReplacedOrRefused()
    {
      // The scheduler is built but not started, so every job stays pending.
      new Service("EA.Gen.Hub");
      var scheduler = CommonServiceLocator.ServiceLocator.Current.GetInstance<Quartz.IScheduler>();
      try
      {
        var triggers = new TriggerListener(scheduler);
        triggers.DataChange(typeof(Script.CyclomaticComplexity), ElementClass.Package, "Source", "{P}", "first");
        triggers.DataChange(typeof(Script.CyclomaticComplexity), ElementClass.Package, "Source", "{P}", "second");
        Assert.Equal("second", scheduler.GetJobDetail(new Quartz.JobKey("Source.{P}", "Event")).Result.JobDataMap["Workflow"]);

        var listener = new ChangeListener();
        listener.Load("Source");
        var measured = new System.Diagnostics.PerformanceCounter("EA.Gen.Hub", "Load", true).RawValue;
        Assert.Throws<Quartz.ObjectAlreadyExistsException>(() => listener.Load("Source", false, true));
        Assert.True(new System.Diagnostics.PerformanceCounter("EA.Gen.Hub", "Load", true).RawValue > measured);
      }
      finally
      {
        scheduler.Shutdown().Wait();
      }
    }
  }
}
