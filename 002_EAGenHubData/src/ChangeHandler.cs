/*
 * Mirrors changes from a source repository into each destination configured for it, and runs full
 * loads that are guarded by timestamps kept per route. ChangeHandler's change methods look up the
 * changed item by GUID in the source database of every route that ConfigManager.GetPath returns.
 * They then apply the route's filter closure, copy the item into the destination and save. Its
 * delete methods look the GUID up only in each destination and remove it there. Element, diagram
 * and package changes also raise DataChange, which the constructor wires to the activator, at most
 * once per call. Load and FastLoad wrap the copy in a ChangeStamp, which reads a timestamp
 * parameter from both databases to decide whether loading is needed and writes a fresh one on
 * Dispose; both databases must be saved after it is disposed for that stamp to last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using EA.Gen.Hub.Model;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    /// <summary>
    /// Class that handles notifications about EA repository changes
    /// </summary>
    public partial class ChangeHandler : IChangeNotification, ITriggerNotifiction
    {
        /// <summary>
        /// Dataflow trigger event
        /// </summary>
        public event TriggerHandler DataChange;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="activator">Trigger dataflow manager</param>
        public ChangeHandler(ITriggerActivator activator)
        {
            // Every DataChange raised by the change handlers below goes straight to the
            // activator's handler.
            DataChange += activator.DataChange;
        }

        /// <summary>
        /// Procesing change in operation pins
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Changed element GUID</param>
        public void AttributeChange(string repoName, string GUID)
        {

            // Null or empty input returns silently, with no log entry, unlike a GUID that is not
            // found. The same guard opens every handler below.
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            // One repository can feed several routes, and each route is handled on its own with
            // its own source and destination connections. A GUID missing in one route is logged
            // and the remaining routes still run.
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    // The attribute is looked up in the source, so it carries its owning Element,
                    // which is used for filtering and for matching in the destination.
                    var attrib = sourceDb.Attributes.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (attrib != null)
                    {
                        // The route's status and element settings become a predicate over an
                        // element and the destination database; the attribute is copied only if
                        // its owning element passes it.
                        var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                        using (ISparx destDb = Item.To.Open())
                        {
                            if (filterClosure(attrib.Element, destDb))
                            {
                                // The owning element must already exist in the destination,
                                // matched by GUID; a missing element only produces a warning and
                                // the attribute is not copied.
                                var element = destDb.Elements.Where(r => r.GUID == attrib.Element.GUID).FirstOrDefault();
                                if (element != null)
                                    Attribute_Data.Copy(attrib, destDb, sourceDb, element, Item.Master);
                                else EventLog.WriteEntry("EA.Gen.Hub", string.Format("Attribute with GUID '{0}' does not have element with GUID '{1}' in target database {2}", GUID, attrib.Element.GUID, Item.To), EventLogEntryType.Warning);
                                // Runs whether or not the copy happened.
                                destDb.SaveChanges();
                            }
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Attribute GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }

        }

        /// <summary>
        /// Procesing change in element links
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Changed element GUID</param>
        public void ConnectorChange(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    // Matched by GUID in the source so that both end elements are available for
                    // the filter check.
                    var con = sourceDb.Connectors.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (con != null)
                    {
                        var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                        using (ISparx destDb = Item.To.Open())
                        {
                            // Both ends must pass the route filter; a connector with an excluded
                            // start or end element is skipped without any log entry.
                            if (filterClosure(con.StartElement, destDb) && filterClosure(con.EndElement, destDb))
                            {
                                Connector_Data.Copy(con, destDb, filterClosure, sourceDb, Item.Master, true);
                                destDb.SaveChanges();
                            }
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Connection with GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Procesing of diagram change
        /// </summary>
        /// <param name="repoName">Name of repository</param>
        /// <param name="GUID">Change diagram GUID</param>
        public void DiagramChange(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            // Stops triggers firing once per route: after the first route in which the diagram is
            // found, later routes only copy.
            bool raiseTrigger = true;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    var diagram = sourceDb.Diagrams.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (diagram != null)
                    {
                        // Triggers fire before the status check below, so they are raised even
                        // when this route then skips the copy.
                        if ((DataChange != null) && (raiseTrigger))
                        {
                            // Triggers are selected by the route's source and the diagram's type
                            // code; each one receives its job, the object class, the source, the
                            // diagram GUID and its workflow.
                            foreach (var trgr in ConfigManager.GetDiagramTriggers(Item.Source, diagram.DiagramTypeCode))
                                DataChange(trgr.Job, ElementClass.Diagram, Item.Source, diagram.GUID, trgr.Workflow);
                            raiseTrigger = false;
                        }
                        var preventStatus = false;
                        // With no status list on the route, the diagram is not blocked here and
                        // only the closure applies.
                        if (Item.Status != null)
                        {
                            // The status is read from the source element whose GUID matches the
                            // diagram's package. If that element has another status than the route
                            // lists, the copy is skipped; if it has no status, or no such element
                            // exists, the diagram is still copied.
                            string destStatus = sourceDb.Elements.Where(r => r.GUID == diagram.Package.GUID).Select(r => r.Status).FirstOrDefault();
                            if (destStatus != null && !Item.Status.Contains(destStatus))
                                preventStatus = true;
                        }
                        if (!preventStatus)
                        {
                            var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                            using (var destDb = Item.To.Open())
                            {
                                Diagram_Data.Copy(diagram, destDb, filterClosure, sourceDb, Item.Master, true);
                                destDb.SaveChanges();
                            }
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Diagram with GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Processing element change 
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Change element GUID</param>
        public void ElementChange(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            // The flag is cleared only inside the trigger branch, so a route where the element is
            // missing leaves it set and the next route that finds the element raises the triggers.
            bool raiseTrigger = true;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    var elem = sourceDb.Elements.Where(r => r.GUID == GUID).FirstOrDefault();
                    // Element changes are not pre-filtered here; the closure is only handed to
                    // Element_Data.Copy together with the route's Master setting.
                    var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                    if (elem != null)
                    {
                        if ((DataChange != null) && (raiseTrigger))
                        {
                            // Element triggers are selected by the element's ObjectType, so
                            // different element types can start different jobs.
                            foreach (var trgr in ConfigManager.GetElementTriggers(Item.Source, elem.ObjectType))
                                DataChange(trgr.Job, ElementClass.Element, Item.Source, elem.GUID, trgr.Workflow);
                            raiseTrigger = false;
                        }
                        using (var destDb = Item.To.Open())
                        {
                            Element_Data.Copy(elem, destDb, filterClosure, sourceDb, false, Item.Master, true);
                            destDb.SaveChanges();
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Element with GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Processing change in element operation
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Change element GUID</param>
        public void OperationChange(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    var oper = sourceDb.Operations.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (oper != null)
                    {
                        var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                        using (ISparx destDb = Item.To.Open())
                        {
                            if (filterClosure(oper.Element, destDb))
                            {
                                // As with attributes, the owning element must already be in the
                                // destination; otherwise a warning naming both GUIDs and the
                                // destination is logged and nothing is copied.
                                var element = destDb.Elements.Where(r => r.GUID == oper.Element.GUID).FirstOrDefault();
                                if (element != null)
                                    Operation_Data.Copy(oper, destDb, sourceDb, element, false);
                                else EventLog.WriteEntry("EA.Gen.Hub", string.Format("Operation with GUID '{0}' does not have element with GUID '{1}' in target database {2}", GUID, oper.Element.GUID, Item.To), EventLogEntryType.Warning);
                                destDb.SaveChanges();
                            }
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Operation GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Processing change in package
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Change package GUID</param>
        /// <param name="deep">If <c>true</c> all nested packages and elements are copied</param>
        public void PackageChange(string repoName, string GUID, bool deep = false)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            bool raiseTrigger = true;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx sourceDb = Item.From.Open())
                {
                    var pack = sourceDb.Packages.Where(r => r.GUID == GUID).FirstOrDefault();
                    var elem = sourceDb.Elements.Where(r => r.GUID == GUID).FirstOrDefault();
                    // A package exists as both a package row and an element row with the same
                    // GUID; both must be present in the source or the change is logged as not
                    // found.
                    if (pack != null && elem != null)
                    {
                        if ((DataChange != null) && (raiseTrigger))
                        {
                            // Package triggers depend only on the route's source, not on any type
                            // code.
                            foreach (var trgr in ConfigManager.GetPackageTriggers(Item.Source))
                                DataChange(trgr.Job, ElementClass.Package, Item.Source, pack.GUID, trgr.Workflow);
                            raiseTrigger = false;
                        }
                        var filterClosure = Filter.Closure(Item.Status, Item.Elements, true);
                        using (var destDb = Item.To.Open())
                        {
                            // The deep argument decides whether nested packages and elements are
                            // copied too; by default it is false.
                            Package_Data.Copy(pack, destDb, filterClosure, sourceDb, deep, Item.Master, false);
                            // Saved first so the copied package row is stored before the SQL below
                            // updates it directly in the database, outside the context.
                            destDb.SaveChanges();
                            // the packages are top level 
                            if (!pack.ParentId.HasValue)
                                destDb.Database.ExecuteSqlCommand("UPDATE t_package SET Parent_ID = 0 WHERE Parent_ID IS NULL AND ea_guid = @guid", destDb.Parameter("@guid", GUID));
                            // Stores anything the context still tracks after the direct SQL
                            // update.
                            destDb.SaveChanges();
                        }
                    }
                    else
                        EventLog.WriteEntry("EA.Gen.Hub", string.Format("Package GUID '{0}' not found at source", GUID), EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        /// Lod the whole repository into database
        /// </summary>
        /// <param name="repoName">Source repository</param>
        /// <param name="OnlyModified">Load only changed items</param>
        public void Load(string repoName, bool OnlyModified = false, bool reload = false)
        {
            // Only the repository name is checked; null or empty loads nothing.
            if (repoName == null) return;
            if (repoName == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                // Both connections stay open for the whole route so that ChangeStamp can read and
                // write the timestamp parameter on each.
                using (ISparx fromDb = Item.From.Open())
                using (ISparx toDb = Item.To.Open())
                {
                    // Constructing the stamp may already write to either database to create
                    // missing parameters. Its Dispose at the end of this block sets the new stamp
                    // on both parameters, which only lasts because of the saves that follow the
                    // block.
                    using (ChangeStamp stamp = new ChangeStamp(fromDb, toDb, Item))
                    {
                        // Loading runs when either side had no usable stamp, or on request through
                        // reload; otherwise the route is left as it is and Dispose writes nothing.
                        if ((!stamp.IsCurrent) || reload)
                        {
                            // Makes Dispose write the time captured when the stamp was created,
                            // not the time the load ends.
                            stamp.StartLoad();
                            // Package elements keyed by GUID let each tree node find its element
                            // row; ToDictionary throws if two package elements share a GUID.
                            Dictionary<string, IElement> packageElements = fromDb.Elements
                                .Where(p => p.ObjectType == "Package")
                                .ToDictionary(x => x.GUID);
                            // ToList reads all packages from the source before the tree nodes are
                            // built in memory; the nodes are keyed by Id, so a duplicate Id
                            // throws.
                            PackageTree load = new PackageTree(
                                fromDb.Packages
                                .Select(P => P)
                                .ToList()
                                .Select(p => new PackageTreeNode(p, packageElements))
                                .ToDictionary(x => x.Id));
                            // OnlyModified becomes the closure's third argument, where the change
                            // handlers pass true.
                            var filterClosure = Filter.Closure(Item.Status, Item.Elements, OnlyModified);
                            // Packages are visited bottom-up and each is copied with the deep flag
                            // set and saved on its own, so a failure partway through leaves
                            // earlier packages already stored.
                            foreach (var pack in load.AllPackages(PackageTree.Mode.BottomUp))
                            {
                                Package_Data.Copy(pack, toDb, filterClosure, fromDb, true, Item.Master, true);
                                toDb.SaveChanges();
                            }
                        }
                    }
                    // These saves store the stamp values that Dispose just set. If loading throws,
                    // they are skipped and this method does not store the new stamp.
                    toDb.SaveChanges();
                    fromDb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Same as Load, but data is loaded in a single transaction
        /// </summary>
        /// <param name="repoName">Source model name</param>
        public void FastLoad(string repoName, bool reload = false)
        {
            if (repoName == null) return;
            if (repoName == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx fromDb = Item.From.Open())
                using (ISparx toDb = Item.To.Open())
                {
                    using (ChangeStamp stamp = new ChangeStamp(fromDb, toDb, Item))
                    {
                        if ((!stamp.IsCurrent) || reload)
                        {
                            stamp.StartLoad();
                            Serilog.Log.Information("Loading Start {0} {1}", fromDb.Repository, toDb.Repository);
                            // FastLoad passes false as the closure's third argument.
                            var filterClosure = Filter.Closure(Item.Status, Item.Elements, false);
                            // LoadAll works on connections obtained through Clone(true), while the
                            // stamp parameters were read through the original contexts, which are
                            // saved after the stamp is disposed.
                            Package_Data.LoadAll(toDb.Clone(true), filterClosure, fromDb.Clone(true), Item.Master);
                            Serilog.Log.Information("Loading End {0} {1}", fromDb.Repository, toDb.Repository);
                        }
                    }
                    toDb.SaveChanges();
                    fromDb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Procesing change of attribute
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete attribute GUID</param>
        public void AttributeDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    // Deletes look the GUID up only in each destination and never open the source;
                    // an item missing from a destination is skipped without a warning.
                    var attrib = destDb.Attributes.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (attrib != null)
                    {
                        Attribute_Data.Delete(attrib, destDb);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Procesing of change of connection
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete connection GUID</param>
        public void ConnectorDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    var con = destDb.Connectors.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (con != null)
                    {
                        Connector_Data.Delete(con, destDb, repoName);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Procesing change of diagram
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete diagram GUID</param>
        public void DiagramDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    var diagram = destDb.Diagrams.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (diagram != null)
                    {
                        Diagram_Data.Delete(diagram, destDb);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Procesing chnage of element
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete element GUID</param>
        public void ElementDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    var elem = destDb.Elements.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (elem != null)
                    {
                        Element_Data.Delete(elem, destDb, repoName, null);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Procesing change in operation
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete operation GUID</param>
        public void OperationDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    var oper = destDb.Operations.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (oper != null)
                    {
                        Operation_Data.Delete(oper, destDb);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Procesing chnage in package
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="GUID">Delete package GUID</param>
        public void PackageDelete(string repoName, string GUID)
        {
            if (repoName == null || GUID == null) return;
            if (repoName == "" || GUID == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    var pack = destDb.Packages.Where(r => r.GUID == GUID).FirstOrDefault();
                    var elem = destDb.Elements.Where(r => r.GUID == GUID).FirstOrDefault();
                    if (pack != null && elem != null)
                    {
                        // Both rows must exist; the package row is deleted before its element row,
                        // and both are saved together.
                        Package_Data.Delete(pack, destDb, repoName, null);
                        Element_Data.Delete(elem, destDb, repoName, null);
                        destDb.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Sets server endpoint
        /// </summary>
        /// <param name="name">Server name</param>
        public void ServerEndpoint(String name)
        {
            // Passes the name to ConfigManager without any check.
            ConfigManager.ServerEndpoint(name);
        }

        /// <summary>
        /// Schedules reload (with use of change detection)
        /// </summary>
        /// <param name="dateTime">Reload timestamp</param>
        public void ReloadFrom(DateTime dateTime)
        {
            // For each connection from ConfigManager.GetConnections, every stamp parameter
            // carrying the route prefix is overwritten with the given time and saved, and then
            // Change is called with that connection's name.
            foreach (var item in ConfigManager.GetConnections())
            {
                using (var db = item.Open())
                {
                    // SetStamp only updates parameters that already exist, so a connection with
                    // none of them stays without a stamp. When both sides of a route receive the
                    // same time, the next ChangeStamp sees them as current with that time.
                    ChangeStamp.SetStamp(dateTime, db);
                    db.SaveChanges();
                }
                // Runs after the save, so the overwritten stamps are already stored when Change
                // starts.
                Change(item.Name, false);
            }
        }
    }

    /// <summary>
    /// Representation of file timestamp
    /// </summary>
    internal class ChangeStamp : IDisposable
    {
        /// <summary>
        /// value from source database
        /// </summary>
        private SystemParameter _fromstamp;
        /// <summary>
        /// value from destination database
        /// </summary>
        private SystemParameter _tostamp;
        /// <summary>
        /// loaded timestamp
        /// </summary>
        private DateTime? _currentStamp;
        /// <summary>
        /// Timestamp for this operation
        /// </summary>
        private string _newStamp;
        /// <summary>
        /// Load flag
        /// </summary>
        private bool _load;
        /// <summary>
        /// Change flag
        /// </summary>
        private bool _change;
        /// <summary>
        /// ID of the timestamp in the database
        /// </summary>
        private const String Prefix = "Hub.Path.";
        /// <summary>
        /// Class initializer
        /// </summary>
        /// <param name="fromDb">Timestamp in source model</param>
        /// <param name="toDb">Timestamp in destination model</param>
        /// <param name="route">Route definition for source-destination</param>
        internal ChangeStamp(ISparx fromDb, ISparx toDb, Route route)
        {
            lock (this)
            {
                // The key is the prefix plus the route's Nodes value, so each route has its own
                // stamp parameter in both databases and SetStamp can find them all by the prefix.
                string key = Prefix + route.Nodes;
                _fromstamp = fromDb.SystemParameters.Where(r => r.Property == key).FirstOrDefault();
                _tostamp = toDb.SystemParameters.Where(r => r.Property == key).FirstOrDefault();
                // Only the destination has a stamp: its value is cleared and an empty source
                // parameter is added and saved, so _currentStamp stays null and the caller loads.
                // The cleared destination value is stored only when the destination is saved
                // later.
                if (_fromstamp == null && _tostamp != null)
                {
                    //change to Load
                    _tostamp.Value = null;
                    _fromstamp = new SystemParameter { Property = key };
                    fromDb.SystemParameters.Add(_fromstamp);
                    fromDb.SaveChanges();
                }
                else if (_fromstamp != null && _tostamp == null)
                {
                    //change to Load
                    _fromstamp.Value = null;
                    // The mirror case: only the source had a stamp, so its value is cleared and an
                    // empty destination parameter is added and saved.
                    _tostamp = new SystemParameter { Property = key };
                    toDb.SystemParameters.Add(_tostamp);
                    toDb.SaveChanges();
                }
                else if (_fromstamp != null && _tostamp != null)
                {
                    // Both values must be non-empty; if either is null or empty, the parameters
                    // are kept but no current stamp is set, which also forces a load.
                    if (((_fromstamp.Value != null && _fromstamp.Value != "") && (_tostamp.Value != null && _tostamp.Value != "")))
                    {
                        // We're saving timestamps with 'u' precision, so millisecond difference means less than 1s pase 
                        try
                        {
                            // Both values are parsed with the "u" pattern that this class writes
                            // them in. A value in any other form throws, the empty catch swallows
                            // it and no current stamp is set, even if the other value parsed.
                            DateTime dateFrom = DateTime.ParseExact(_fromstamp.Value, "u", System.Globalization.CultureInfo.InvariantCulture);
                            DateTime dateTo = DateTime.ParseExact(_tostamp.Value, "u", System.Globalization.CultureInfo.InvariantCulture);
                            // The earlier of the two is kept, for example source 10:05 and
                            // destination 10:00 give 10:00, so a route counts as current only from
                            // its older side.
                            _currentStamp = dateFrom < dateTo ? dateFrom : dateTo;
                        }
                        catch{}
                    }
                }
                else // both are null
                {
                    // Neither database has the parameter, so both are created with no value and
                    // saved at once, and the route loads.
                    _fromstamp = new SystemParameter { Property = key };
                    _tostamp = new SystemParameter { Property = key };
                    fromDb.SystemParameters.Add(_fromstamp);
                    toDb.SystemParameters.Add(_tostamp);
                    fromDb.SaveChanges();
                    toDb.SaveChanges();
                }
            }
            // Captured after the parameters are set up and before any loading, in the "u" format.
            // Dispose writes it to both sides once a load or change was started, unless SetLoad
            // replaced it.
            _newStamp = DateTime.Now.ToString("u", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Set timestamp for the database (needed to reload from othe data source, than Data.ChangeHandler)
        /// </summary>
        /// <param name="datetime">Reload date and time</param>
        /// <param name="Db">Database context</param>
        internal static void SetStamp(DateTime datetime, ISparx Db)
        {
            // Uses the same "u" pattern the constructor parses, so the written value can be read
            // back as a valid stamp.
            string stamp = datetime.ToString("u", System.Globalization.CultureInfo.InvariantCulture);
            // Every parameter whose name starts with the prefix is updated, covering all routes
            // stored in this database. Nothing is saved here, so the caller must call SaveChanges.
            foreach (var parameter in Db.SystemParameters.Where(r => r.Property.StartsWith(Prefix)))
                parameter.Value = stamp;
        }

        /// <summary>
        /// Do we have current stamp ?
        /// </summary>
        internal bool IsCurrent
        {
            get
            {
                // True only when both stamps existed with non-empty values that both parsed.
                return _currentStamp.HasValue;
            }
        }

        /// <summary>
        /// Current timestamp
        /// </summary>
        internal DateTime Current
        {
            get
            {
                // Reading this while IsCurrent is false throws, because the nullable has no value.
                return _currentStamp.Value;
            }
        }

        /// <summary>
        /// Set stamp for loading
        /// </summary>
        internal void StartLoad()
        {
            // Dispose will then write the stamp captured at construction.
            _load = true;
        }

        /// <summary>
        /// Set stamp for change
        /// </summary>
        internal void StartChange()
        {
            // Has the same effect on Dispose as StartLoad, which does not tell the two apart.
            _change = true;
        }

        /// <summary>
        /// Initialize loading
        /// </summary>
        internal void SetLoad(DateTime date)
        {
            // Replaces the stamp captured at construction with the given date, so Dispose writes
            // that date instead.
            _newStamp = date.ToString("u", System.Globalization.CultureInfo.InvariantCulture);
            _load = true;
        }


        /// <summary>
        /// Save timestamp
        /// </summary>
        public void Dispose()
        {
            // The constructor always leaves both parameters set, so neither is null here. Without
            // StartLoad, StartChange or SetLoad, nothing is written. The new values are only set
            // on the tracked parameters and reach the databases when the caller saves them.
            if (_change || _load)
            {
                _fromstamp.Value = _newStamp;
                _tostamp.Value = _newStamp;
            }
        }
    }
}
