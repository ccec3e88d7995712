/*
 * Reads the "hub" configuration section into static tables: connections by name, outbound routes
 * per source connection, and triggers per connection grouped by object type, with "" as the
 * default group. The static constructor runs Setup, then runs Bind on a background task after a
 * five-second delay. Bind writes Hub.Node and Hub.Server system parameters into each connection's
 * database. Setup and Bind share _lock. Callers then query routes, triggers, jobs and connections
 * from these tables. Calling Setup again rebuilds every table from the section.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace EA.Gen.Hub.Data
{
    /// <summary>
    /// Job is resolved from a class name in an assembly loaded by name. Assembly.GetType returns
    /// null when the class is absent, so Job can be null.
    /// </summary>
    public struct Trigger
    {
        public Model.ElementClass ElementClass;
        public System.Type Job;
        public string Workflow;
        public string Name;

        public Trigger(Model.ElementClass elementClass, string className, string assembly, string workflow, string name)
        {
            ElementClass = elementClass;
            // If the assembly cannot be loaded this throws, and the exception escapes Setup.
            Assembly a = Assembly.Load(assembly);

            Job = a.GetType(className);
            Workflow = workflow;
            Name = name;
        }
    }

    /// <summary>
    /// One hop from a source connection to a target connection. Nodes reads "source-target", e.g.
    /// "A-B".
    /// </summary>
    internal struct Route
    {
        public readonly string Source;
        public readonly string Nodes;
        public Connection From;
        public Connection To;
        public readonly HashSet<string> Status;
        public readonly bool Master;
        public readonly HashSet<string> Elements;

        public Route(string source, string toName, Connection from, Connection to, string[] status, bool master, string[] elements)
        {
            Source = source;
            Nodes = source + "-" + toName;
            From = from;
            To = to;
            // An absent or empty array becomes null, not an empty set, so readers of Status and
            // Elements must test for null.
            Status = status == null || status.Length == 0 ? null : new HashSet<string>(status);
            Master = master;
            Elements = elements == null || elements.Length == 0 ? null : new HashSet<string>(elements);
        }

        /// <summary>
        /// Re-targets an existing route. Source keeps the original source name and Nodes is rebuilt
        /// from the new endpoints, while Status and Elements reuse the same set instances.
        /// </summary>
        public Route(Route source, Connection from, Connection to)
        {
            Source = source.Source;
            Nodes = from.Name + "-" + to.Name;
            From = from;
            To = to;
            Status = source.Status;
            Master = source.Master;
            Elements = source.Elements;
        }
    }

    public static class ConfigManager
    {
        private static Model.Hub _config;

        public static int FastLoadThreshold => _fastLoadThreshold;

        private static object _lock = new object();
        private static Dictionary<string, Connection> _connections;
        private static Dictionary<string, List<Route>> _paths;
        private static Dictionary<string, Dictionary<string, List<Trigger>>> _triggers;
        /// <summary>
        /// Bind sets this flag before taking the lock, so every later Bind call returns without
        /// work.
        /// </summary>
        private static volatile bool _bound = false;
        private static int _fastLoadThreshold;

        /// <summary>
        /// Setup runs synchronously here, so the tables exist before any other member is used; Bind
        /// runs on a background task after the delay.
        /// </summary>
        static ConfigManager()
        {
            Setup();
            Task.Run(() =>
            {
                Thread.Sleep(5000); // wait for 5 seconds
                Bind();
            });
        }

        public static void Setup()
        {
            lock (_lock)
            {
                _config = (Model.Hub)System.Configuration.ConfigurationManager.GetSection("hub");
                _fastLoadThreshold = _config.FastLoadThreshold;

                // ToDictionary throws if two configured connections share a Name.
                _connections = _config.Connections.Select(c => new Connection(c)).ToDictionary(p => p.Name);
                _paths = new Dictionary<string, List<Route>>();
                _triggers = new Dictionary<string, Dictionary<string, List<Trigger>>>();

                foreach (var c in _config.Connections.Select(r => r))
                {
                    // Routes whose To names no configured connection are dropped. For example, A
                    // with targets B and X, where only B is configured, yields the single route
                    // A-B. _connections[c.Name] always resolves because both tables come from the
                    // same list.
                    _paths.Add(c.Name, c.Where(r => _connections.ContainsKey(r.To))
                       .Select(r => new Route(c.Name, r.To, _connections[c.Name], _connections[r.To], r.GetStatus(), r.Master, r.GetElements())).ToList());

                    var all = new Dictionary<string, List<Trigger>>();
                    _triggers.Add(c.Name, all);

                    // A trigger listing types ["Class","Actor"] is added under both keys with Name
                    // set to each type; a trigger listing no types goes under "" as a default.
                    foreach (var t in c.GetTriggers())
                    {
                        var objectTypes = t.GetTypes();
                        foreach (var o in objectTypes)
                        {
                            if (!all.TryGetValue(o, out var trig))
                            {
                                trig = new List<Trigger>();
                                all[o] = trig;
                            }
                            trig.Add(new Trigger(t.ElementClass, t.Class, t.Assembly, t.Workflow, o));
                        }
                        if (objectTypes.Length == 0)
                        {
                            if (!all.TryGetValue("", out var trig))
                            {
                                trig = new List<Trigger>();
                                all[""] = trig;
                            }
                            trig.Add(new Trigger(t.ElementClass, t.Class, t.Assembly, t.Workflow, ""));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// As an iterator, nothing runs until enumeration starts. So the KeyNotFoundException for
        /// an unknown source is raised on the first MoveNext, and the lock is held while the caller
        /// consumes items.
        /// </summary>
        internal static IEnumerable<Route> GetPath(string name)
        {
            lock (_config)
            {
                if (_paths.TryGetValue(name, out List<Route> path))
                {
                    if (path != null)
                        foreach (var p in path)
                            yield return p;
                } else
                    throw new KeyNotFoundException($"Source {name} not found");
            }
        }

        /// <summary>
        /// Each schedule element is cast to Model.Job, so an element of another type throws
        /// InvalidCastException during enumeration.
        /// </summary>
        public static IEnumerable<Model.Job> GetJobs()
        {
            foreach (System.Configuration.ConfigurationElement j in _config.Schedule)
                yield return (Model.Job)j;
        }

        /// <summary>
        /// The default "" list is used only when no list exists for the exact type code. If type
        /// "Logical" has a list holding only element triggers, nothing is yielded, even if "" has
        /// diagram triggers.
        /// </summary>
        public static IEnumerable<Trigger> GetDiagramTriggers(string name, string diagramTypeCode)
        {
            if (_triggers.TryGetValue(name, out var trig))
                if (trig.TryGetValue(diagramTypeCode, out var list) || trig.TryGetValue("", out list)) // try this type, or default
                    foreach (var t in list)
                        if (t.ElementClass == Model.ElementClass.Diagram)
                            yield return t;
        }

        /// <summary>
        /// Package triggers are looked up only in the default "" group, never by type.
        /// </summary>
        public static IEnumerable<Trigger> GetPackageTriggers(string name)
        {
            if (_triggers.TryGetValue(name, out var trig) && trig.TryGetValue("", out var list))
                foreach (var t in list)
                    if (t.ElementClass == Model.ElementClass.Package)
                        yield return t;
        }

        /// <summary>
        /// The fallback works as in GetDiagramTriggers: an existing type list hides the default
        /// list, even when it yields no element triggers.
        /// </summary>
        public static IEnumerable<Trigger> GetElementTriggers(string name, string objectType)
        {
            if (_triggers.TryGetValue(name, out var trig))
                if (trig.TryGetValue(objectType, out var list) || trig.TryGetValue("", out list)) // try this type, or default
                    foreach (var t in list)
                        if (t.ElementClass == Model.ElementClass.Element)
                            yield return t;
        }

        public static IEnumerable<Connection> GetConnections()
        {
            foreach (var c in _connections)
                yield return c.Value;
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public static Connection GetConnection(string name)
        {
            return _connections[name];
        }

        /// <summary>
        /// Records the connection key as Hub.Node in each connection's database. Hub.Server is
        /// created only when missing, with this machine's name on port 3081, so an existing value
        /// is kept.
        /// </summary>
        public static void Bind()
        {
            if (!_bound) // one only
            {
                _bound = true;
                lock (_lock)
                {
                    foreach (var connection in _connections)
                    {
                        try
                        {
                            using (var db = connection.Value.Open())
                            {
                                EA.Gen.Model.SystemParameter s = db.SystemParameters.Where(r => r.Property == "Hub.Node").FirstOrDefault();
                                if (s == null)
                                {
                                    s = new EA.Gen.Model.SystemParameter { Property = "Hub.Node", Value = connection.Key };
                                    db.SystemParameters.Add(s);
                                    db.SaveChanges();
                                } else if (s.Value != connection.Key)
                                {
                                    // This change is persisted by the SaveChanges after the
                                    // Hub.Server step.
                                    s.Value = connection.Key;
                                }

                                EA.Gen.Model.SystemParameter ss = db.SystemParameters.Where(r => r.Property == "Hub.Server").FirstOrDefault();
                                if (ss == null)
                                {
                                    ss = new EA.Gen.Model.SystemParameter { Property = "Hub.Server", Value = "net.tcp://" + System.Environment.MachineName + ":3081/ChangeListener" };
                                    db.SystemParameters.Add(ss);
                                }
                                db.SaveChanges();
                            }
                        }
                        catch (System.Exception e)
                        {
                            // A failure on one connection is logged and the loop moves to the
                            // next, so the other connections still bind.
                            Log.Error(e, "Could not bind connection {0}, skipping", connection.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Hub.Server to name in every connection's database, saving only when a row is added
        /// or its value changes. There is no try/catch, so a connection that fails to open stops
        /// the loop and the exception reaches the caller.
        /// </summary>
        public static void ServerEndpoint(string name)
        {
            foreach (var connection in _connections)
            {
                using (var db = connection.Value.Open())
                {
                    EA.Gen.Model.SystemParameter s = db.SystemParameters.Where(r => r.Property == "Hub.Server").FirstOrDefault();
                    if (s == null)
                    {
                        s = new EA.Gen.Model.SystemParameter { Property = "Hub.Server", Value = name };
                        db.SystemParameters.Add(s);
                        db.SaveChanges();
                    } else
                    {
                        if (s.Value != name)
                        {
                            s.Value = name;
                            db.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These read _config directly, so they reflect the section loaded by the most recent
        /// Setup.
        /// </summary>
        public static Model.Logging LoggingLevel => _config.Logging;
        public static string Kafka => _config.Kafka;
        public static string LogPath => _config.LogPath;
        public static bool EventLog => _config.EventLog;
    }
}
