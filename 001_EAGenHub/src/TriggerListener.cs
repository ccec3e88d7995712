using System;
using Quartz;
using EA.Gen.Hub.Model;

namespace EA.Gen.Hub
{
    /// <summary>
    /// Turns each data change into a Quartz job that runs immediately.
    /// </summary>
    public class TriggerListener : ITriggerActivator
    {
        private IScheduler _scheduler;

        public TriggerListener(IScheduler scheduler)
        {
            _scheduler = scheduler;
        }

        public void DataChange(Type type, ElementClass elementClass, string repo, string guid, string workflow)
        {
            // The job identity is "repo.guid" in the "Event" group. A second change for the same
            // item while an earlier job is still stored replaces that job, so the later change runs.
            var job = JobBuilder.Create(type).WithIdentity(repo + "." + guid, "Event").Build();
            job.JobDataMap["Repo"] = repo;
            job.JobDataMap["GUID"] = guid;
            job.JobDataMap["ElementClass"] = elementClass;
            job.JobDataMap["Workflow"] = workflow;
            // Priority 1 only matters when several triggers are due at once; a higher priority
            // runs first.
            var trigger = TriggerBuilder.Create().StartNow().WithPriority(1).Build();
            Serilog.Log.Verbose("Starting trigger for workflow {0}, type {1} for repo {2} with guid {3} and ElementClass {4}",workflow,type,repo,guid,elementClass );
           
            _scheduler.ScheduleJob(job, new[] { trigger }, true);
        }



    }
}
