// Stand-in for Topshelf, the Windows service host, and Topshelf.Serilog (UseSerilog), which no
// registry here serves. It runs the service in the console: builds it with ConstructUsing, calls
// WhenStarted, waits for Ctrl+C (SIGINT) or SIGTERM, then calls WhenStopped. The service-manager
// settings (account, dependencies, start mode, recovery, display name, description) do nothing.
using System;
using Mono.Unix;
using Mono.Unix.Native;

namespace Topshelf
{
    public enum TopshelfExitCode
    {
        Ok = 0,
        ServiceControlRequestFailed = 1067
    }

    public static class HostFactory
    {
        /// <summary>
        /// Reads no command line, so the install, uninstall, start and stop commands that Topshelf
        /// accepts have no effect here.
        /// </summary>
        public static TopshelfExitCode Run(Action<HostConfigurator> configure)
        {
            var host = new HostConfigurator();
            configure(host);
            return host.Run();
        }
    }

    public class HostConfigurator
    {
        private Func<bool> _start;
        private Action _stop;

        public string ServiceName { get; private set; }

        /// <summary>
        /// Does nothing in this stub, whereas Topshelf.Serilog's UseSerilog sends Topshelf's own
        /// host log messages to Serilog.
        /// </summary>
        public void UseSerilog() { }

        public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
        {
            var service = new ServiceConfigurator<T>();
            configure(service);
            T instance = null;
            _start = () =>
            {
                instance = service.Construct(ServiceName);
                service.Start(instance);
                return true;
            };
            _stop = () => service.Stop(instance);
        }

        public HostConfigurator RunAsLocalSystem() => this;
        public HostConfigurator DependsOnEventLog() => this;
        public HostConfigurator StartAutomatically() => this;
        public HostConfigurator EnableServiceRecovery(Action<ServiceRecoveryConfigurator> configure) => this;

        public void SetServiceName(string name) => ServiceName = name;
        public void SetDisplayName(string name) { }
        public void SetDescription(string description) { }

        internal TopshelfExitCode Run()
        {
            try
            {
                _start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return TopshelfExitCode.ServiceControlRequestFailed;
            }
            UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) });
            _stop();
            return TopshelfExitCode.Ok;
        }
    }

    public class ServiceConfigurator<T> where T : class
    {
        internal Func<string, T> Construct;
        internal Action<T> Start;
        internal Action<T> Stop;

        public void ConstructUsing(Func<string, T> factory) => Construct = factory;
        public void WhenStarted(Action<T> start) => Start = start;
        public void WhenStopped(Action<T> stop) => Stop = stop;
    }

    public class ServiceRecoveryConfigurator
    {
        public ServiceRecoveryConfigurator RestartService(int delayInMinutes) => this;
    }
}
