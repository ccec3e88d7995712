/*
 * Runs a fast load of one repository as a one-off Quartz job. Submit stores the repository name
 * and a counter and schedules the job at once. Execute calls FastLoad on the ITriggerNotifiction
 * with false, the value that separates it from FastReloadJob, which passes true. Failures are
 * logged, and the counter is disposed in the finally.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;
using Log = Serilog.Log;

namespace EA.Gen.Hub.Jobs {
  class FastLoadJob : IJob {
    public Task Execute(IJobExecutionContext context) {
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;
      var onlyModified = Convert.ToBoolean(context.JobDetail.JobDataMap["OnlyModified"]);
      try {
        Log.Verbose("Starting FastLoadJob for {0}", repo);
        trigger.FastLoad(repo, false);
        Log.Verbose("Stopping FastLoadJob for {0}", repo);
      }
      catch (Exception ex) {
        Data.Log.Error(ex, "FastLoadJob {0} failed", repo);
      }
      finally {
        if (context.JobDetail.JobDataMap.ContainsKey("Counter")) {
          (context.JobDetail.JobDataMap["Counter"] as IDisposable).Dispose();
        }
      }
      return Task.CompletedTask;
    }

    public static void Submit(string repo, IDisposable counter) {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      // Group Load is shared with LoadJob, ReloadJob and FastReloadJob, so any of them still
      // stored for the same repository makes this ScheduleJob call fail.
      IJobDetail job = JobBuilder.Create(typeof(FastLoadJob))
            .WithIdentity(repo, "Load")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;

      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Log.Verbose("Submiting FastLoadJob for {0}", repo);
      try {
        // This blocks until the scheduler has stored the job, not until the job has run.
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
