/*
 * Runs a change pass for one repository as a one-off Quartz job. Submit puts the repository name,
 * a counter and the OnlyModified flag into the job data, and Quartz later calls Execute, which
 * passes them to the ITriggerNotifiction that Service registers. The counter is disposed once: by
 * Execute when the run ends, or by Submit when scheduling fails.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;
using Log = Serilog.Log;

namespace EA.Gen.Hub.Jobs
{
  class ChangeJob : IJob
  {
    public Task Execute(IJobExecutionContext context)
    {
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;
      // Submit stores the flag as "True" or "False", which Convert.ToBoolean reads back.
      var onlyModified = Convert.ToBoolean(context.JobDetail.JobDataMap["OnlyModified"]);

      try
      {
        Log.Verbose("Starting ChangeJob for {0}", repo);
        trigger.Change(repo, onlyModified);
        Log.Verbose("Complete ChangeJob for {0}", repo);
      }
      catch (Exception ex)
      {
        Data.Log.Error(ex, "ChangeJob {0} failed", repo);

      }
      finally
      {
        if (context.JobDetail.JobDataMap.ContainsKey("Counter"))
        {
          (context.JobDetail.JobDataMap["Counter"] as IDisposable).Dispose();
        }
      }
      return Task.CompletedTask;
    }

    public static void Submit(string repo, IDisposable counter, bool onlyModified)
    {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      // The job is keyed by repository in group Change, so a second Submit for a repository whose
      // job is still stored is refused and lands in the catch below.
      IJobDetail job = JobBuilder.Create(typeof(ChangeJob))
            .WithIdentity(repo, "Change")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;
      job.JobDataMap["OnlyModified"] = onlyModified.ToString();

      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Log.Verbose("Starting ChangeJob for {0}", repo);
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
