/*
 * Runs a fast reload of one repository as a one-off Quartz job; it matches FastLoadJob except that
 * Execute passes true to FastLoad. Submit fills the job data and schedules the job to fire at
 * once. Quartz then calls Execute on a worker thread, which resolves ITriggerNotifiction and
 * disposes the counter in the finally.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;
using Log = Serilog.Log;

namespace EA.Gen.Hub.Jobs {
  class FastReloadJob : IJob {
    public Task Execute(IJobExecutionContext context) {
      // This is resolved on each run from ServiceLocator.Current, which Service sets in its
      // constructor, so that constructor must run before any job does.
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;
      var onlyModified = Convert.ToBoolean(context.JobDetail.JobDataMap["OnlyModified"]);
      try {
        Log.Verbose("Starting FastReloadJob for {0}", repo);
        trigger.FastLoad(repo, true);
        Log.Verbose("Stopping FastReloadJob for {0}", repo);
      }
      catch (Exception ex) {
        Data.Log.Error(ex, "FastReloadJob {0} failed", repo);
      }
      finally {
        if (context.JobDetail.JobDataMap.ContainsKey("Counter")) {
          (context.JobDetail.JobDataMap["Counter"] as IDisposable).Dispose();
        }
      }
      // The work above runs synchronously, so an already completed task is returned.
      return Task.CompletedTask;
    }

    public static void Submit(string repo, IDisposable counter) {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      IJobDetail job = JobBuilder.Create(typeof(FastReloadJob))
            .WithIdentity(repo, "Load")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;

      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Log.Verbose("Submiting FastReloadJob for {0}", repo);
      try {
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
