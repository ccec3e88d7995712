/*
 * Answers administrative calls for the host. It stores a licence key as a file, lists configured
 * connection names, returns this machine's key, reports route timestamps from a connection's
 * system parameters and sets the server endpoint. No method here catches exceptions.
 */
using EA.Gen.Hub.Data;
using CommonServiceLocator;
using Quartz;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using EA.Gen.Hub.Model;
using EA.Gen.Hub.Model.Licencing;
using Log = Serilog.Log;

namespace EA.Gen.Hub
{
    [ServiceBehavior]
    internal class InstrumentService : IInstrument
    {
        IScheduler _scheduler;

        public InstrumentService()
        {
            Log.Information("Starting Instrument Service");
            _scheduler = ServiceLocator.Current.GetInstance<IScheduler>();
        }

        public void AddLicence(string key)
        {
            Log.Information("Adding licence to server");
            // Convert.ToInt32 rounds the OLE Automation date to the nearest whole number. So
            // 45000.25 gives 45000.lic and 45000.75 gives 45001.lic, and a key written under an
            // existing number overwrites that file.
            System.IO.File.WriteAllText(Environment.CurrentDirectory+"/"+Convert.ToInt32(DateTime.Now.ToOADate())+".lic", key);
        }

        public string[] Connections()
        {
            return ConfigManager.GetConnections().Select(r => r.Name).ToArray();    
        }

        public string GetMachineKey()
        {
            return Generator.CreateMachineKey().ToString();
        }

        public KeyValuePair<string,DateTime>[] RouteStatus(string connection)
        {
            var c = ConfigManager.GetConnection(connection);
            using (var ctx = c.Open())
            {
                // AsEnumerable makes the date parsing run in memory after the query. Each value
                // must match the "u" pattern or ParseExact throws. ToArray runs inside the using,
                // so the context is still open while it executes.
                return
                    ctx.SystemParameters.Where(r => r.Property.StartsWith("Hub.Path")).AsEnumerable()
                        .Select(
                            r => new KeyValuePair<string, DateTime>(r.Property,
                                    DateTime.ParseExact(r.Value, "u", System.Globalization.CultureInfo.InvariantCulture)))
                                    .ToArray();
            }
        }


        public void ServerEndpoint(string name)
        {
            ConfigManager.ServerEndpoint(name);
        }
    }
}
