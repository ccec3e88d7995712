/*
 * Loads one repository through a one-off Quartz job. Submit stores the repository and a counter
 * and schedules the job at once; if the scheduler refuses it, Submit disposes the counter before
 * rethrowing. Execute reads the OnlyModified flag and calls Load with false as the last argument,
 * where ReloadJob passes true.
 */
using System;
using System.Threading.Tasks;
using CommonServiceLocator;
using EA.Gen.Hub.Model;
using Quartz;

namespace EA.Gen.Hub.Jobs
{
  class LoadJob : IJob
  {
    public Task Execute(IJobExecutionContext context)
    {
      var trigger = ServiceLocator.Current.GetInstance<ITriggerNotifiction>();

      var repo = context.JobDetail.JobDataMap["Repo"] as string;
      // A value stored from bool.ToString, as ScheduleJobs in Service does, reads back so that
      // "False" gives false.
      var onlyModified = Convert.ToBoolean(context.JobDetail.JobDataMap["OnlyModified"]);
      try
      {
        Serilog.Log.Verbose("Starting LoadJob for {0}", repo);
        trigger.Load(repo, onlyModified, false);
        Serilog.Log.Verbose("Stopping LoadJob for {0}", repo);
      }
      catch (Exception ex)
      {
        // Catching here keeps the exception away from Quartz and lets the finally release the
        // counter.
        Data.Log.Error(ex, "LoadJob {0} failed", repo);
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

    public static void Submit(string repo, IDisposable counter)
    {
      IScheduler scheduler = ServiceLocator.Current.GetInstance<IScheduler>();

      IJobDetail job = JobBuilder.Create(typeof(LoadJob))
            .WithIdentity(repo, "Load")
            .Build();
      job.JobDataMap["Repo"] = repo;
      job.JobDataMap["Counter"] = counter;

      ITrigger trigger = TriggerBuilder.Create()
            .StartNow()
            .WithPriority(1)
            .Build();

      Serilog.Log.Verbose("Submiting LoadJob for {0}", repo);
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
