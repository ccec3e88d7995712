/*
 * Removes one repository through a one-off Quartz job. Submit stores the repository name and a
 * counter in the job data and schedules the job to fire at once, and Execute resolves the
 * ITriggerNotifiction and calls Delete. Errors are logged rather than rethrown, so Quartz records
 * every run as finished.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;

namespace EA.Gen.Hub.Jobs
{
  class DeleteJob : IJob
  {
    public Task Execute(IJobExecutionContext context)
    {
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;

      try
      {
        Serilog.Log.Verbose("Starting DeleteJob for {0}", repo);
        trigger.Delete(repo);
        Serilog.Log.Verbose("Stopping DeleteJob for {0}", repo);
      }
      catch (Exception ex)
      {
        Data.Log.Error(ex, "DeleteJob {0} failed", repo);
      }
      finally
      {
        // This check lets a job detail without a Counter entry finish without any disposal.
        if (context.JobDetail.JobDataMap.ContainsKey("Counter"))
        {
          (context.JobDetail.JobDataMap["Counter"] as IDisposable).Dispose();
        }
      }
      return Task.CompletedTask;
    }

    public static void Submit(string repo, IDisposable counter)
    {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      IJobDetail job = JobBuilder.Create(typeof(DeleteJob))
            .WithIdentity(repo, "Delete")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;

      // Priority 1 is below Quartz's default of 5, so when several triggers are due at once,
      // default-priority ones, such as the schedules Service builds, fire first.
      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Serilog.Log.Verbose("Submit DeleteJob for {0}", repo);
      try
      {
        scheduler.ScheduleJob(job, trigger).ConfigureAwait(false).GetAwaiter().GetResult();
      }
      catch
      {
        // A refused job never runs, so its counter is released here.
        counter.Dispose();
        throw;
      }

    }
  }
}
