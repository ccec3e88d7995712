/*
 * Owns the hub's runtime: the Unity container, the Quartz scheduler, an optional Kafka producer
 * and two WCF hosts. The constructor wires these in a fixed order. Start brings the scheduler up,
 * binds repositories, schedules the configured jobs and opens the endpoints, and Stop reverses
 * this. Jobs resolve their handler and the scheduler through the service locator set here, so the
 * constructor must run before any job is submitted.
 */
using System;
using System.ServiceModel;
using System.Text.RegularExpressions;
using CommonServiceLocator;
using Confluent.Kafka;
using EA.Gen.Hub.Data;
using EA.Gen.Hub.Model;
using Microsoft.Practices.Unity.Configuration;
using Quartz;
using Quartz.Impl;
using Unity;
using Unity.ServiceLocation;
using Log = Serilog.Log;

namespace EA.Gen.Hub
{
  public class Service
  {
    private readonly IScheduler _scheduler;
    private readonly IUnityContainer _ioc;
    /// <summary>
    /// This stays null when no Kafka address is configured, and Stop checks for that.
    /// </summary>
    private IProducer<string, string> _kafka;
    private ServiceHost _serviceHost;
    private ServiceHost _instrumentHost;
    public Service(string name)
    {
      _ioc = new UnityContainer();
      if ((ConfigManager.Kafka != null) && (ConfigManager.Kafka != ""))
      {
        Log.Information("Initialising connection to Kafka {0}", ConfigManager.Kafka);
        var producerConfig = new ProducerConfig
        {
          BootstrapServers = ConfigManager.Kafka
        };
        _kafka = new ProducerBuilder<string, string>(producerConfig).Build();
        _ioc.RegisterInstance(_kafka);
      }
      _ioc.RegisterInstance<IUnityContainer>(_ioc);
      // The locator is set before the registrations that follow, because the ChangeHandler line
      // below resolves ITriggerActivator through it.
      ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(_ioc));

      Log.Information("Initialising Quartz scheduler");
      StdSchedulerFactory factory = new StdSchedulerFactory();
      _scheduler = factory.GetScheduler().ConfigureAwait(false).GetAwaiter().GetResult();
      _ioc.RegisterInstance<IScheduler>(_scheduler);
      // This loads the Unity configuration section; ITriggerActivator, resolved below, gets no
      // registration in this constructor, so it must come from that configuration.
      _ioc.LoadConfiguration();

      _ioc.RegisterInstance<ITriggerNotifiction>(new ChangeHandler(ServiceLocator.Current.GetInstance<ITriggerActivator>()));

      _serviceHost = new ServiceHost(typeof(ChangeListener));
      _instrumentHost = new ServiceHost(typeof(InstrumentService));
    }

    public void Start()
    {
      Log.Information("Starting Service: Scheduler");
      // The scheduler starts before jobs are added, so startup jobs with StartNow fire as soon as
      // they are scheduled.
      _scheduler.Start().ConfigureAwait(false).GetAwaiter().GetResult();

      Log.Information("Starting Service: Binding repositories");
      ConfigManager.Bind();
      ScheduleJobs();

      Log.Information("Starting Service: Opening WCF endpoint");
      _serviceHost.Open();
      _instrumentHost.Open();
    }

    public void ScheduleJobs()
    {
      foreach (var jobConfig in ConfigManager.GetJobs())
      {
        // A null or empty pattern selects every connection. IsMatch is unanchored, so "Prod" picks
        // both "Prod" and "PreProd2".
        Regex connections = ((jobConfig.Connections != null) && (jobConfig.Connections != "")) ? new Regex(jobConfig.Connections, RegexOptions.Singleline) : null;
        foreach (var con in ConfigManager.GetConnections())
        {
          if ((connections == null) || (connections.IsMatch(con.Name)))
          {
            Log.Information("Scheduling job {0}.{1}", jobConfig.Name, con.Name);

            // The job class is loaded by reflection from the configured assembly and class names,
            // once per matching connection.
            Type type = System.Reflection.Assembly.Load(jobConfig.Trigger.Assembly).GetType(jobConfig.Trigger.Class);
            // The identity is the job name plus the connection, for example "Nightly.Main" in
            // group Schedule; a repeated pair would make ScheduleJob throw.
            IJobDetail job = JobBuilder.Create(type)
                .WithIdentity(jobConfig.Name + "." + con.Name, "Schedule")
                .WithDescription(jobConfig.Trigger.Description)
                .Build();

            job.JobDataMap["Repo"] = con.Name;
            job.JobDataMap["OnlyModified"] = jobConfig.OnlyModified.ToString();
            // No Counter entry is stored, which is why Execute in jobs such as LoadJob checks for
            // the key before disposing.
            job.JobDataMap["Workflow"] = jobConfig.Trigger.Workflow;
            // Run job at startup of service
            if (jobConfig.Startup)
            {
              // The separate key with the suffix .Startup lets the one-off run and the recurring
              // schedule exist together.
              IJobDetail runJob = JobBuilder.Create(type)
                  .WithIdentity(jobConfig.Name + "." + con.Name + ".Startup", "Schedule")
                 .WithDescription(jobConfig.Trigger.Description)
                  .Build();

              runJob.JobDataMap["Repo"] = con.Name;
              runJob.JobDataMap["OnlyModified"] = jobConfig.OnlyModified.ToString();
              runJob.JobDataMap["Workflow"] = jobConfig.Trigger.Workflow;
              ITrigger runTrigger =
               TriggerBuilder.Create()
                   .StartNow()
                  .Build();
              this._scheduler.ScheduleJob(runJob, runTrigger).ConfigureAwait(false).GetAwaiter().GetResult();
            }

            // Without StartAt, Quartz starts the trigger at build time; without EndAt, the trigger
            // never expires.
            var triggerTime = TriggerBuilder.Create();
            if ((jobConfig.StartAt != null) && (jobConfig.StartAt != ""))
            {
              triggerTime.StartAt(jobConfig.StartAtTime);
            }
            if ((jobConfig.EndAt != null) && (jobConfig.EndAt != ""))
            {
              triggerTime.EndAt(jobConfig.EndAtTime);
            }
            // A Frequency with no case here gets Quartz's default simple schedule, which fires
            // once.
            switch (jobConfig.Frequency)
            {
              case Frequency.Intraday:
                triggerTime.WithSimpleSchedule(x => x.WithInterval(jobConfig.IntervalTime).RepeatForever());
                break;
              case Frequency.Daily:
                triggerTime.WithSimpleSchedule(x => x.WithInterval(new TimeSpan(24, 0, 0)).RepeatForever());
                break;
              case Frequency.Weekday:
                // Weekday fires every 24 hours on Monday to Friday.
                triggerTime.WithDailyTimeIntervalSchedule(s => s.WithIntervalInHours(24).OnMondayThroughFriday());
                break;
              case Frequency.Weekend:
                triggerTime.WithDailyTimeIntervalSchedule(s => s.WithIntervalInHours(24).OnSaturdayAndSunday());
                break;
            }
            ITrigger trigger = triggerTime.Build();

            this._scheduler.ScheduleJob(job, trigger).ConfigureAwait(false).GetAwaiter().GetResult();
          }
        }
      }
    }

    public void Stop()
    {
      Log.Information("Stopping Service: scheduler");
      // Shutdown waits for running jobs to complete before the WCF hosts close.
      this._scheduler.Shutdown(true).ConfigureAwait(false).GetAwaiter().GetResult();

      Log.Information("Stopping Sevice: closing WCF endpoint");
      // The hosts close only after shutdown returns, and the Kafka producer is disposed last.
      _serviceHost.Close();
      _instrumentHost.Close();
      if (_kafka != null)
        _kafka.Dispose();
    }
  }
}
