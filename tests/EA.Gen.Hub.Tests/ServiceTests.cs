using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EA.Gen.Hub.Model;
using Quartz;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  /// <summary>
  /// The scheduled job of the test configuration: records which job ran.
  /// </summary>
  public class ProbeJob : IJob
  {
    public static readonly List<string> Runs = new List<string>();

    public Task Execute(IJobExecutionContext context)
    {
      lock (Runs)
        Runs.Add(context.JobDetail.Key.Name + "=" + context.JobDetail.JobDataMap["Repo"]);
      return Task.CompletedTask;
    }
  }

  public class ServiceTests
  {
    /// <summary>
    /// Starts the service as Program does, runs the test, and stops it.
    /// </summary>
    internal static void WithService(System.Action test)
    {
      var service = new Service("EA.Gen.Hub");
      Call(() => { service.Start(); return 0; });
      try
      {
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
      Repository.Create("Filtered");
      var s = new Sample("Source");
      WithService(() =>
      {
        Call(() => { using (var session = new Session()) session.ElementChange("Source", s.B); return 0; });
        Assert.True(Sample.Eventually(db => db.Elements.Any(r => r.GUID == s.B)));
      });
    }

    [Fact]
    public void StartupJobRunsOnceForMatchingConnections()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      Repository.Create("Source");
      lock (ProbeJob.Runs)
        ProbeJob.Runs.Clear();
      WithService(() => System.Threading.Thread.Sleep(2000));
      lock (ProbeJob.Runs)
        Assert.Equal(new[] { "Probe.Filtered.Startup=Filtered", "Probe.Source.Startup=Source" }, ProbeJob.Runs.Where(r => r.Contains(".Startup")).OrderBy(r => r));
    }
  }
}
