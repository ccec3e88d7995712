using System;
using System.Collections;
using System.Linq;
using EA.Gen.Hub.Model;

namespace HubClient
{
    /// <summary>
    /// Calls one method of the running hub: mono HubClient.exe Method [arguments...]
    /// Change and delete notifications go through Session, the instrument calls through
    /// InstrumentSession; both find their endpoints in HubClient.exe.config.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: HubClient Method [arguments...]");
                return 1;
            }
            var method = typeof(IChangeNotification).GetMethod(args[0]);
            IDisposable session = null;
            try
            {
                if (method != null)
                    session = new Session();
                else if ((method = typeof(IInstrument).GetMethod(args[0])) != null)
                    session = new InstrumentSession();
                else
                {
                    Console.Error.WriteLine("unknown method " + args[0]);
                    return 1;
                }
                // Missing trailing arguments take the method's defaults.
                var values = method.GetParameters().Select((p, i) => i + 1 < args.Length
                    ? (p.ParameterType == typeof(DateTime) ? DateTime.Parse(args[i + 1]) : Convert.ChangeType(args[i + 1], p.ParameterType))
                    : p.DefaultValue).ToArray();
                var result = method.Invoke(session, values);
                if (result is IEnumerable list && !(result is string))
                    foreach (var item in list)
                        Console.WriteLine(item);
                else
                    Console.WriteLine(result ?? "done");
                return 0;
            }
            finally
            {
                session?.Dispose();
            }
        }
    }
}
