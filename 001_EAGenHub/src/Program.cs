/*
 * Hosts Service as a Windows service through Topshelf. Main first builds the Serilog logger from
 * ConfigManager settings, then lets Topshelf construct Service and call its Start and Stop, and
 * flushes the logger once the host exits.
 */
using System;
using EA.Gen.Hub.Data;
using Serilog;
using Topshelf;
using Log = Serilog.Log;

namespace EA.Gen.Hub
{
   static class Program
   {
      static void Main()
      {
         InitLogger();
         Log.Information("Initialising Service");
         // Topshelf's exit code enum becomes the process exit code.
         Environment.ExitCode = Convert.ToInt32(HostFactory.Run(x =>
         {
            var friendlyName = AppDomain.CurrentDomain.FriendlyName;
            // The service name is the domain's friendly name up to its last dot, so
            // "EA.Gen.Hub.exe" gives "EA.Gen.Hub".
            var service = friendlyName.Substring(0, friendlyName.LastIndexOf('.'));

            x.UseSerilog();
            x.Service<Service>(c => {
               c.ConstructUsing(name => new Service(name));
               c.WhenStarted(ss => ss.Start());
               c.WhenStopped(ss => ss.Stop());
            });
            x.RunAsLocalSystem()
               .DependsOnEventLog() // This ensures the start is after Event log has started.
               .StartAutomatically()
               .EnableServiceRecovery(sr => sr.RestartService(1));
            x.SetServiceName(service);
            x.SetDisplayName(service);
            x.SetDescription("Hub Service to run Sparx events");
         }));
         Log.CloseAndFlush();
      }

      internal static void InitLogger()
      {
         LoggerConfiguration config = new LoggerConfiguration();
         // There is no default branch, so a level matching no case keeps Serilog's default minimum
         // of Information.
         switch (ConfigManager.LoggingLevel)
         {
            case Model.Logging.Debug:
               config.MinimumLevel.Debug();
               break;
            case Model.Logging.Error:
               config.MinimumLevel.Error();
               break;
            case Model.Logging.Fatal:
               config.MinimumLevel.Fatal();
               break;
            case Model.Logging.Information:
               config.MinimumLevel.Information();
               break;
            case Model.Logging.Verbose:
               config.MinimumLevel.Verbose();
               break;
            case Model.Logging.Warning:
               config.MinimumLevel.Warning();
               break;
         }

         // The console sink is added only when the program runs interactively, not when it is
         // started as a service.
         if (Environment.UserInteractive)
            config.WriteTo.Console();

         if (ConfigManager.LogPath != null && ConfigManager.LogPath != "")
         {
            config.WriteTo.RollingFile(new Serilog.Formatting.Json.JsonFormatter(), ConfigManager.LogPath);
         }

         if ((ConfigManager.Kafka != null) && (ConfigManager.Kafka != ""))
         {
            config.WriteTo.Kafka(ConfigManager.Kafka);
         }

         if (ConfigManager.EventLog)
         {
            // manageEventSource lets Serilog create the "EA.Gen.Hub" event source if it does not
            // exist yet.
            config.WriteTo.EventLog("EA.Gen.Hub", manageEventSource: true);
         }
         // Until this assignment the static Log discards events, so InitLogger has to run before
         // anything logs.
         Log.Logger = config.CreateLogger();
      }
   }
}
