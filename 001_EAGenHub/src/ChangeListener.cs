/*
 * Receives change, delete and load notifications for a named repository and passes them on. Each
 * per-item call opens a timing scope on the counter for its item kind and logs the call. It then
 * forwards the call to the handler resolved at construction and logs anything that handler throws,
 * so a handler failure is not passed back to the caller. Calls that name only a repository instead
 * submit a job and hand it a timing scope that is already running. The endpoint and reload-date
 * calls go straight to the handler with no timing and no exception handling.
 */
using EA.Gen.Hub.Model;
using CommonServiceLocator;
using Quartz;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Entity.Validation;
using System.ServiceModel;
using  EA.Gen.Hub.Jobs;
using Log = Serilog.Log;

namespace EA.Gen.Hub
{
    /// <summary>
    /// Exposed as a WCF service. The attribute sets no options, so WCF's default instancing and
    /// concurrency apply, and this constructor runs whenever the host creates an instance.
    /// </summary>
    [ServiceBehavior]
    public class ChangeListener : IChangeNotification
    {
        /// <summary>
        /// Receives every per-item change and delete call, plus ServerEndpoint and ReloadFrom. It
        /// is resolved as ITriggerNotifiction but is used here only through the IChangeNotification
        /// members.
        /// </summary>
        private IChangeNotification _handler;
        private IScheduler _scheduler;

        public ChangeListener()
        {
            Log.Information("Starting ChangeListener");

            // Both dependencies come from the global ServiceLocator, so the locator must be
            // configured before the service host builds this object. If either type can't be
            // resolved, construction fails and no call is served.
            _handler =  ServiceLocator.Current.GetInstance<ITriggerNotifiction>();
            _scheduler = ServiceLocator.Current.GetInstance<IScheduler>();
        }

        /// <summary>
        /// The using scope wraps the whole try and its catch blocks. The time spent logging a
        /// failure therefore counts toward the Attribute counter, along with the handler call.
        /// </summary>
        public void AttributeChange(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Attribute))
            {
                Log.Verbose("AttributeChange {0} {1}", repoName, GUID);
                // The catch clauses go from most to least specific, and the last one takes any
                // other exception. A new, more specific catch must be placed above the final
                // Exception clause, or it will never run.
                try
                {
                    _handler.AttributeChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    // A KeyNotFoundException is treated as the repository name not being
                    // registered. It is logged as a warning and the change is dropped, with no
                    // retry.
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    // The exception's Data dictionary is logged one entry at a time, each with the
                    // full exception attached. An empty dictionary writes nothing here, and the
                    // per-entry lines below still follow.
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}",d.Key,d.Value );
                       
                    }
                    // Each failing entry can hold several validation errors, and each one gets its
                    // own log line. For example, two entries with two errors each produce four
                    // lines.
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        // The entry's EntityState, such as Added or Modified, tells whether the
                        // failing object was being inserted or updated.
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            // The value is read back from the entry's current values as object, so
                            // a property of any type can be logged without a cast.
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName,state,property,message,value );
                        }


                    }
                }
                catch (EntityException e)
                {
                    // EntityException is caught after the validation exception, and the exception
                    // object itself carries the details into the log.
                    Log.Error(e, "AttributeChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    // Anything else is logged with its message and not rethrown, so the service
                    // call returns normally.
                    Log.Error(e, "AttributeChange Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Follows the same pattern as AttributeChange but is timed on the Connector counter. An
        /// unregistered repository is still logged as a warning, with "Key" in place of "Source" in
        /// the message text.
        /// </summary>
        public void ConnectorChange(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Connector))
            {
                Log.Verbose("ConnectorChange {0} {1}", repoName, GUID);
                try
                {
                    _handler.ConnectorChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    // The validation details are logged the same way as for attribute changes: the
                    // Data entries first, then one line per property error.
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "ConnectorChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    // A general failure is logged with its message and swallowed, so the connector
                    // change is simply lost.
                    Log.Error(e, "ConenctorChange Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Diagram counter. Each exception type is handled as in AttributeChange.
        /// </summary>
        public void DiagramChange(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Diagram))
            {
                Log.Verbose("DiagramChange {0} {1}", repoName, GUID);
                try
                {
                    _handler.DiagramChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    // For each entry, the type name, state, property, message and current value
                    // are logged once per error.
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "DiagramChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "DiagramChange Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Element counter. This is the one change handler whose
        /// unregistered-repository case is logged at Error rather than Warning.
        /// </summary>
        public void ElementChange(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Element))
            {
                Log.Verbose("ElementChange {0} {1}", repoName, GUID);
                try
                {
                    _handler.ElementChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    // Only ElementChange and ElementDelete log an unregistered repository at Error
                    // level. Every other per-item method uses Warning.
                    Log.Error(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "ElementChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "ElementChange Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Operation counter. Otherwise it is handled exactly like AttributeChange,
        /// including the "Source" warning for an unregistered repository.
        /// </summary>
        public void OperationChange(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Operation))
            {
                Log.Verbose("OperationChange {0} {1}", repoName, GUID);
                try
                {
                    _handler.OperationChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    // The validation errors are logged as in the other handlers, one line for each
                    // property error of each entry.
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "OperationChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "OperationChange Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// The deep flag selects the counter, so deep and shallow package changes are timed
        /// separately. The flag is also passed to the handler but is not written to the verbose log
        /// below.
        /// </summary>
        public void PackageChange(string repoName, string GUID, bool deep = false)
        {
            using (Performance.Measure(deep ? PerformanceType.DeepPackage : PerformanceType.Package))
            {
                Log.Verbose("PackageChange {0} {1}", repoName, GUID);
                try
                {
                    // The package change runs first, and then the same GUID is sent as an element
                    // change. Both calls share one try, so a throw from the package call skips the
                    // element call, and either failure is handled once below under the package
                    // counter.
                    _handler.PackageChange(repoName, GUID, deep);
                    // This calls the handler directly rather than this class's ElementChange, so
                    // it gets no Element timing and no verbose log line of its own.
                    _handler.ElementChange(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "PackageChange Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "PackageChange Exception {0}", e.Message);
                }

            }
        }

        /// <summary>
        /// Submits a ChangeJob for the repository. The Batch scope is opened here and handed to the
        /// job without being disposed, so its stopwatch starts at submission and ownership passes
        /// to ChangeJob.Submit. Nothing is caught here, so a failure from Submit reaches the
        /// caller, unlike in the per-item methods.
        /// </summary>
        public void Change(string repoName, bool onlyModified)
        {
            Log.Information("Starting ChangeJob for {0}", repoName);
            ChangeJob.Submit(repoName,Performance.Measure(PerformanceType.Batch),onlyModified);
        }

        /// <summary>
        /// Deletes are timed on the same Attribute counter as attribute changes, so that counter
        /// covers both kinds of call.
        /// </summary>
        public void AttributeDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Attribute))
            {
                Log.Verbose("AttributeDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.AttributeDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    // An unregistered repository is logged as a warning and the delete is dropped.
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "AttributeDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "AttributeDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Handled like ConnectorChange, including the "Key" wording for an unregistered
        /// repository, and timed on the Connector counter.
        /// </summary>
        public void ConnectorDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Connector))
            {
                Log.Verbose("ConnectorDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.ConnectorDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "ConnectorDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    // A general failure is logged and swallowed, so the connector delete is not
                    // retried.
                    Log.Error(e, "ConenctorDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Diagram counter together with diagram changes. Exceptions are handled as in
        /// the change methods.
        /// </summary>
        public void DiagramDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Diagram))
            {
                Log.Verbose("DiagramDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.DiagramDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "DiagramDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "DiagramDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Element counter. As in ElementChange, an unregistered repository is logged
        /// at Error level.
        /// </summary>
        public void ElementDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Element))
            {
                Log.Verbose("ElementDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.ElementDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Error(e, "Key {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "ElementDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "ElementDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Timed on the Operation counter alongside operation changes, with the same exception
        /// handling.
        /// </summary>
        public void OperationDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Operation))
            {
                Log.Verbose("OperationDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.OperationDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "OperationDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "OperationDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Unlike PackageChange, this method takes no deep flag, always uses the Package counter
        /// and makes no follow-up element call. Only the package delete goes to the handler.
        /// </summary>
        public void PackageDelete(string repoName, string GUID)
        {
            using (Performance.Measure(PerformanceType.Package))
            {
                Log.Verbose("PackageDelete {0} {1}", repoName, GUID);
                try
                {
                    _handler.PackageDelete(repoName, GUID);
                }
                catch (KeyNotFoundException e)
                {
                    Log.Warning(e, "Source {0} not registered", repoName);
                }
                catch (DbEntityValidationException e)
                {
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                    {
                        Log.Error(e, "Error Entity field {0} : {1}", d.Key, d.Value);

                    }
                    foreach (var eve in e.EntityValidationErrors)
                    {
                        var entityName = eve.Entry.GetType().Name;
                        var state = eve.Entry.State;
                        foreach (var ve in eve.ValidationErrors)
                        {
                            var property = ve.PropertyName;
                            var message = ve.ErrorMessage;
                            var value = eve.Entry.CurrentValues.GetValue<object>(ve.PropertyName);
                            Log.Error("Entity {0} state {1} property {2} error {3} with value {4}", entityName, state, property, message, value);
                        }


                    }
                }
                catch (EntityException e)
                {
                    Log.Error(e, "PackageDelete Exception", e.Data);
                }
                catch (Exception e)
                {
                    Log.Error(e, "PackageDelete Exception {0}", e.Message);

                }
            }
        }

        /// <summary>
        /// Submits a DeleteJob and hands it a Batch scope that is opened here and not disposed, as
        /// Change does. Whole-repository deletes and changes therefore share the Batch counter.
        /// </summary>
        public void Delete(string repoName)
        {
            Log.Information("Starting DeleteJob for {0}", repoName);
            DeleteJob.Submit(repoName, Performance.Measure(PerformanceType.Batch));
        }

        /// <summary>
        /// The reload flag chooses between ReloadJob and LoadJob. In either case the Load scope
        /// starts here and passes to the job, and a Submit failure reaches the caller.
        /// </summary>
        public void Load(string repoName,bool modifiedDate = false, bool reload = false)
        {
            
            Log.Information("Starting LoadJob for {0}", repoName);
            if (reload)
                ReloadJob.Submit(repoName, Performance.Measure(PerformanceType.Load));
            else
                LoadJob.Submit(repoName, Performance.Measure(PerformanceType.Load));

        }

        /// <summary>
        /// Makes the same choice as Load, here between FastReloadJob and FastLoadJob, and uses the
        /// same Load counter. Fast and normal loads therefore can't be told apart in the counters.
        /// </summary>
        public void FastLoad(string repoName, bool reload = false)
        {

            Log.Information("Starting FastLoadJob for {0}", repoName);
            if (reload)
                FastReloadJob.Submit(repoName, Performance.Measure(PerformanceType.Load));
            else
                FastLoadJob.Submit(repoName, Performance.Measure(PerformanceType.Load));

        }

        /// <summary>
        /// Passed straight to the handler with no timing and no catch, so any exception reaches the
        /// caller.
        /// </summary>
        public void ServerEndpoint(string name)
        {
            _handler.ServerEndpoint(name);
        }

        /// <summary>
        /// Also passed straight through: the handler receives the DateTime exactly as it arrived,
        /// and no exception is caught.
        /// </summary>
        public void ReloadFrom(DateTime dateTime)
        {
            _handler.ReloadFrom(dateTime);
        }
    }
}
