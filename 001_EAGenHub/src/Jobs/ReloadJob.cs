/*
 * Reloads one repository as a one-off Quartz job and follows the same flow as LoadJob, except that
 * Execute passes true as Load's last argument. Submit puts the repository and the counter into the
 * job data under a key of the repository name in group Load. Execute reads them back, calls Load
 * and disposes the counter when done.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;
using Log = Serilog.Log;

namespace EA.Gen.Hub.Jobs {
  class ReloadJob : IJob {
    public Task Execute(IJobExecutionContext context) {
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;
      var onlyModified = Convert.ToBoolean(context.JobDetail.JobDataMap["OnlyModified"]);
      try {
        Log.Verbose("Starting ReloadJob for {0}", repo);
        trigger.Load(repo, onlyModified, true);
        Log.Verbose("Stopping ReloadJob for {0}", repo);
      }
      catch (Exception ex) {
        Data.Log.Error(ex, "ReloadJob {0} failed", repo);
      }
      finally {
        if (context.JobDetail.JobDataMap.ContainsKey("Counter")) {
          (context.JobDetail.JobDataMap["Counter"] as IDisposable).Dispose();
        }
      }
      return Task.CompletedTask;
    }

    /// <summary>
    /// The counter is handed over here: after a successful schedule only Execute disposes it, and
    /// after a refusal only the catch below does.
    /// </summary>
    public static void Submit(string repo, IDisposable counter) {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      IJobDetail job = JobBuilder.Create(typeof(ReloadJob))
            .WithIdentity(repo, "Load")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;

      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Log.Verbose("Submiting ReoadJob for {0}", repo);
      try {
        // This waits synchronously on the async ScheduleJob because Submit itself returns void.
        scheduler.ScheduleJob(job, trigger).ConfigureAwait(false).GetAwaiter().GetResult();
      }
      catch {
        // A refused job never runs, so its counter is released here.
        counter.Dispose();
        throw;
      }

    }
  }
}
