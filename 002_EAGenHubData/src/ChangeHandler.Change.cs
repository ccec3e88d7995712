/*
 * Replicates a source repository along each route that ConfigManager.GetPath returns for its name,
 * and removes that source's elements from the targets. For every route, Change opens the source
 * and target databases and a ChangeStamp. The stamp's IsCurrent and Current choose between copying
 * single changed items and a full load, and StartChange or StartLoad is called on it before the
 * chosen copy begins. Delete finds target elements by an object property that names the source,
 * then passes them to a Delete extension.
 */
using System.Linq;
using EA.Gen.Hub.Data.Properties;
using EA.Gen.Model;

namespace EA.Gen.Hub.Data
{
    public partial class ChangeHandler
    {
        /// <summary>
        /// Change pass: copies what the source changed since the route's stamp. Without a current
        /// stamp, or with more changed items than the fast load threshold, the whole repository is
        /// fast loaded instead.
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        /// <param name="onlyModified">Copy only items newer than their target copy</param>
        public void Change(string repoName, bool onlyModified)
        {
            // A null or empty name returns before any database is opened.
            if (repoName == null) return;
            if (repoName == "") return;
            // Each route gets its own connections, and they are disposed before the next route
            // starts.
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx fromDb = Item.From.Open())
                using (ISparx toDb = Item.To.Open())
                {
                    // The stamp is created only after both databases are open, and it is disposed
                    // before the two closing SaveChanges calls.
                    using (ChangeStamp stamp = new ChangeStamp(fromDb, toDb, Item))
                    {
                        // The flag starts as true, so a stamp that is not current, or a change
                        // count over the threshold, falls through to the full load.
                        var load = true;
                        if (stamp.IsCurrent)
                        {
                            var since = stamp.Current;
                            // All three queries use a strict greater-than, so an item modified
                            // exactly at the stamp time is not picked up.
                            var packages = fromDb.Packages.Where(r => r.ModifiedDate > since).ToArray();
                            var elements = fromDb.Elements.Where(r => r.ModifiedDate > since).ToArray();
                            var diagrams = fromDb.Diagrams.Where(r => r.ModifiedDate > since).ToArray();
                            // With a threshold of 100, changes of 40 packages, 50 elements and 10
                            // diagrams sum to 100 and take the incremental path; one more changed
                            // item forces the full load.
                            if (packages.Length + elements.Length + diagrams.Length <= ConfigManager.FastLoadThreshold)
                            {
                                load = false;
                                stamp.StartChange();
                                // One filter built from the route's statuses and element types
                                // serves all three loops. Here onlyModified is passed on, while
                                // the full load below always passes false.
                                var filterClosure = Filter.Closure(Item.Status, Item.Elements, onlyModified);
                                // Packages are copied first, then elements, then diagrams.
                                foreach (var pack in packages)
                                    Package_Data.Copy(pack, toDb, filterClosure, fromDb, false, Item.Master, true);
                                foreach (var elem in elements)
                                    Element_Data.Copy(elem, toDb, filterClosure, fromDb, false, Item.Master, true);
                                foreach (var diagram in diagrams)
                                    Diagram_Data.Copy(diagram, toDb, filterClosure, fromDb, Item.Master, true);
                                toDb.SaveChanges();
                            }
                        }
                        if (load)
                        {
                            stamp.StartLoad();
                            // The full load runs on clones of both connections made with
                            // Clone(true), not on the open connections themselves.
                            Package_Data.LoadAll(toDb.Clone(true), Filter.Closure(Item.Status, Item.Elements, false), fromDb.Clone(true), Item.Master);
                        }
                    }
                    // Both databases are saved whichever path ran, and this includes the source.
                    toDb.SaveChanges();
                    fromDb.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Removes from each target every element that came from the given source repository.
        /// </summary>
        /// <param name="repoName">Source repository name</param>
        public void Delete(string repoName)
        {
            if (repoName == null) return;
            if (repoName == "") return;
            foreach (var Item in ConfigManager.GetPath(repoName))
            {
                using (ISparx destDb = Item.To.Open())
                {
                    // A target element is deleted when one of its object properties is named
                    // StaticResource.SourceName and has repoName as its value.
                    destDb.ObjectProperties.Join(destDb.Elements, p => p.ElementId, e => e.Id, (p, e) => new { p, e })
                        .Where(p => p.p.Property == StaticResource.SourceName && p.p.Value == repoName)
                        .Select(p => p.e).ToArray().Delete(destDb, repoName);
                    destDb.SaveChanges();
                }
            }
        }
    }
}
