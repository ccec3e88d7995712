/*
 * Computes cyclomatic complexity (edges minus nodes plus two) for model elements and packages from
 * the link and element counts of their diagrams, and stores the results as metrics on element
 * rows. ExecuteTrigger measures one element, package or diagram owner and saves after the
 * measurement. ExecuteAll measures every diagram-owning element and every package without saving,
 * rolls package values up the package tree, and then saves once. Counts flow from diagrams through
 * complexity into metric, which writes Cyclomatic Complexity, Nodes and Edges. aggregatePackage
 * later reads Nodes and Edges back through getMetric, so it depends on the package pass having run
 * first.
 */
using System;
using Microsoft.FSharp.Core;
using System.Linq;
using Microsoft.FSharp.Collections;
using Serilog;
using Quartz;
using EA.Gen.Model;
using EA.Gen.Hub.Model;
using Complexity;

namespace EA.Gen.Hub.Script
{
  [Serializable]
  public partial class CyclomaticComplexity : IJob, ITriggerScript
  {
    /// <summary>
    /// Quartz entry point; the run is handed to ScriptJob.Run together with this instance.
    /// </summary>
    public System.Threading.Tasks.Task Execute(IJobExecutionContext context) => ScriptJob.Run(this, context);

    /// <summary>
    /// An element or a package is measured by its GUID; a diagram measures the element that owns
    /// it, or else its package.
    /// </summary>
    public void ExecuteTrigger(ElementClass elementClass, string repo, string guid)
    {
      using (Sparx db = ScriptJob.Open(repo))
      {
        if (elementClass == ElementClass.Element)
          elementComplexity(db, guid);
        else if (elementClass == ElementClass.Package)
          packageComplexity(db, guid);
        else
        {
          Diagram diagram = db.Diagrams.Where(d => d.GUID == guid).FirstOrDefault();
          if (diagram == null)
            return;
          // A nonzero ParentID means the diagram sits under an element, so that element is
          // measured; a missing or zero ParentID falls back to the package that holds the diagram.
          if (diagram.ParentID.HasValue && diagram.ParentID.Value != 0)
            elementComplexity(db, db.Elements.Where(e => e.Id == diagram.ParentID.Value).Select(e => e.GUID).FirstOrDefault());
          else
            packageComplexity(db, db.Packages.Where(p => p.Id == diagram.PackageId).Select(p => p.GUID).FirstOrDefault());
        }
      }
    }

    /// <summary>
    /// Measures every element and package, then aggregates from each top package that has an
    /// element row, and saves once.
    /// </summary>
    public void ExecuteAll(string repo, bool onlyModified)
    {
      using (Sparx db = ScriptJob.Open(repo))
      {
        // The element and package passes only stage metric changes; nothing is written until the
        // single SaveChanges at the end.
        allElementComplexity(db);
        // Packages must be measured before aggregation, because aggregatePackage reads each
        // package's own Nodes and Edges back from its element row.
        allPackageComplexity(db);
        Package[] measured = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => p).ToArray();
        var ids = new System.Collections.Generic.HashSet<int>(measured.Select(p => p.Id));
        // A package is a root when it has no parent or its parent is not among the measured
        // packages. For example, with A (no parent) and its child B both measured, only A is
        // picked, and B is reached through A's recursion.
        foreach (Package top in measured.Where(p => !p.ParentId.HasValue || !ids.Contains(p.ParentId.Value)))
          aggregatePackage(db, top);
        db.SaveChanges();
      }
    }

    /// <summary>
    /// Cyclomatic complexity of a graph: edges - nodes + 2.
    /// </summary>
    internal double simpleComplexity(double edges, double nodes) => edges - nodes + 2;

    /// <summary>
    /// Sums link and element counts over all given diagrams. For example, diagrams with 3 links and
    /// 2 elements and with 4 links and 5 elements give totals of 7 and 7, and a complexity of 2. An
    /// empty array gives zero counts and a complexity of 2, while a null array throws.
    /// </summary>
    internal Tuple<double, double, double> complexity(Diagram[] ds)
    {
      FSharpFunc<Tuple<int, int>, FSharpFunc<Tuple<int, int>, Tuple<int, int>>> aggregateFunc = FuncConvert.FromFunc<Tuple<int, int>, Tuple<int, int>, Tuple<int, int>>((a, e) => new Tuple<int, int>(a.Item1 + e.Item1, a.Item2 + e.Item2));
      if (ds == null)
        throw new ArgumentNullException("array");
      Tuple<int, int>[] tupleArray = new Tuple<int, int>[ds.Length];
      for (int index = 0; index < tupleArray.Length; ++index)
      {
        Diagram diagram = ds[index];
        tupleArray[index] = new Tuple<int, int>(diagram.Links.Count, diagram.Elements.Count);
      }
      Tuple<int, int> totals = ArrayModule.Fold(aggregateFunc, new Tuple<int, int>(0, 0), tupleArray);
      double links = totals.Item1;
      double elements = totals.Item2;
      // The order (complexity, nodes, edges) matches the c, n, a parameters of metric.
      return new Tuple<double, double, double>(simpleComplexity(links, elements), elements, links);
    }

    internal void metric(Sparx db, Element e, double c, double n, double a)
    {
      // Indexes the existing metrics by key so GetOrAddMetric can reuse a matching metric. With
      // duplicate keys, Map.ofSeq keeps the last one.
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      MetricStore.GetOrAddMetric(e, obj, "Cyclomatic Complexity").EValue = c;
      MetricStore.GetOrAddMetric(e, obj, "Nodes").EValue = n;
      MetricStore.GetOrAddMetric(e, obj, "Edges").EValue = a;
    }

    /// <summary>
    /// Returns the element's own (nodes, edges), which aggregatePackage uses as a package's
    /// starting totals before adding its children.
    /// </summary>
    internal Tuple<double, double> getMetric(Sparx db, Element e)
    {
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      return new Tuple<double, double>(MetricStore.GetMetricValue(obj, "Nodes"), MetricStore.GetMetricValue(obj, "Edges"));
    }

    /// <summary>
    /// Overwrites Cyclomatic Complexity with the subtree value, with edges passed first to
    /// simpleComplexity. The sums go under separate Aggregate keys, so the element's own Nodes and
    /// Edges stay intact for later aggregations.
    /// </summary>
    internal void aggMetric(Sparx db, Element e, double n, double a)
    {
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      MetricStore.GetOrAddZeroMetric(e, obj, "Cyclomatic Complexity").EValue = simpleComplexity(a, n);
      MetricStore.GetOrAddZeroMetric(e, obj, "Aggregate Nodes").EValue = n;
      MetricStore.GetOrAddZeroMetric(e, obj, "Aggregate Edges").EValue = a;
    }

    internal void elementComplexity(Sparx db, string guid)
    {
      Element element = db.Elements.Where(r => r.GUID == guid).FirstOrDefault();
      if (element == null)
        return;
      // An element of type Package stands for a package, so it is measured over all of that
      // package's diagrams instead of a single diagram.
      if (string.Equals(element.ObjectType, "Package"))
      {
        packageComplexity(db, element.GUID);
      }
      else
      {
        // Only the first diagram under the element is measured; an element without a diagram gets
        // no metrics and nothing is saved.
        Diagram diagram = db.Diagrams.Where(d => d.ParentID.Value == element.Id).FirstOrDefault();
        if (diagram == null)
          return;
        Tuple<double, double, double> tuple = complexity(new[] { diagram });
        metric(db, element, tuple.Item1, tuple.Item2, tuple.Item3);
        db.SaveChanges();
      }
    }

    internal void packageComplexity(Sparx db, string guid)
    {
      // The package and its element row are paired through a shared GUID, because the metrics live
      // on the element; a package without such a row is logged as not found.
      var row = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => new { p, e }).Where(x => x.e.GUID == guid).FirstOrDefault();
      Tuple<Package, Element> tuple = row == null ? null : new Tuple<Package, Element>(row.p, row.e);
      Package item1 = tuple?.Item1;
      Element item2 = tuple?.Item2;
      if (item1 != null || item2 != null)
      {
        // Only diagrams placed directly in this package count, and subpackages are not included.
        // With no diagrams, the package gets zero counts and a complexity of 2.
        Diagram[] array = db.Diagrams.Where(d => d.PackageId.HasValue && d.PackageId.Value == item1.Id).ToArray();
        Tuple<double, double, double> measured = complexity(array);
        metric(db, item2, measured.Item1, measured.Item2, measured.Item3);
      }
      else
        Log.Error("Package {0} not found", guid);
      db.SaveChanges();
    }

    internal void allElementComplexity(Sparx db)
    {
      // Each element is paired with the diagram its DiagramId points to and measured on that one
      // diagram; elements without a DiagramId are filtered out.
      Tuple<Element, Diagram>[] tuple = db.Elements.Join(db.Diagrams, e => e.DiagramId.Value, d => d.Id, (e, d) => new { e, d }).Where(x => x.e.DiagramId.HasValue).AsEnumerable().Select(x => new Tuple<Element, Diagram>(x.e, x.d)).ToArray();
      if (tuple == null)
        throw new ArgumentNullException("array");
      Tuple<Element, Tuple<double, double, double>>[] tupleArray1 = new Tuple<Element, Tuple<double, double, double>>[tuple.Length];
      for (int index = 0; index < tupleArray1.Length; ++index)
      {
        Tuple<Element, Diagram> pair = tuple[index];
        tupleArray1[index] = new Tuple<Element, Tuple<double, double, double>>(pair.Item1, complexity(new[] { pair.Item2 }));
      }
      foreach (Tuple<Element, Tuple<double, double, double>> measured in tupleArray1)
      {
        Tuple<double, double, double> item2 = measured.Item2;
        metric(db, measured.Item1, item2.Item1, item2.Item2, item2.Item3);
      }
    }

    internal void allPackageComplexity(Sparx db)
    {
      // All package diagrams are loaded once and then split per package in memory by
      // DiagramsInPackage.
      Diagram[] array1 = db.Diagrams.Where(d => d.PackageId.HasValue).ToArray();
      // Pairs each package id with the element row sharing its GUID, which is where that package's
      // metrics are stored.
      Tuple<int, Element>[] array2 = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => new { p.Id, e }).AsEnumerable().Select(x => new Tuple<int, Element>(x.Id, x.e)).ToArray();
      if (array2 == null)
        throw new ArgumentNullException("array");
      Tuple<Element, Diagram[]>[] tupleArray1 = new Tuple<Element, Diagram[]>[array2.Length];
      for (int index = 0; index < tupleArray1.Length; ++index)
      {
        Tuple<int, Element> tuple = array2[index];
        // Each package element receives the subset of the preloaded diagrams that
        // DiagramsInPackage selects for its package id.
        tupleArray1[index] = new Tuple<Element, Diagram[]>(tuple.Item2, MetricStore.DiagramsInPackage(array1, tuple.Item1));
      }
      Tuple<Element, Tuple<double, double, double>>[] tupleArray2 = new Tuple<Element, Tuple<double, double, double>>[tupleArray1.Length];
      for (int index = 0; index < tupleArray2.Length; ++index)
      {
        Tuple<Element, Diagram[]> tuple = tupleArray1[index];
        tupleArray2[index] = new Tuple<Element, Tuple<double, double, double>>(tuple.Item1, complexity(tuple.Item2));
      }
      foreach (Tuple<Element, Tuple<double, double, double>> measured in tupleArray2)
      {
        Tuple<double, double, double> item2 = measured.Item2;
        metric(db, measured.Item1, item2.Item1, item2.Item2, item2.Item3);
      }
    }

    /// <summary>
    /// Recursively sums (nodes, edges) over a package and its descendants, writes the aggregate
    /// onto the package's element, and returns the sums to the caller. For example, own counts of
    /// (4, 5) plus children returning (3, 2) and (1, 0) give (8, 7) and a complexity of 7 - 8 + 2 =
    /// 1.
    /// </summary>
    internal Tuple<double, double> aggregatePackage(Sparx db, Package p)
    {
      Element element = db.Elements.Where(el => el.GUID == p.GUID).FirstOrDefault();
      // A package without an element row contributes (0, 0), and its subpackages are not visited
      // from here.
      if (element == null)
        return new Tuple<double, double>(0.0, 0.0);
      Package[] children = db.Packages.Where(child => child.ParentId.HasValue && child.ParentId.Value == p.Id).ToArray();
      if (children == null)
        throw new ArgumentNullException("array");
      Tuple<double, double>[] array1 = new Tuple<double, double>[children.Length];
      for (int index = 0; index < array1.Length; ++index)
        array1[index] = aggregatePackage(db, children[index]);
      FSharpFunc<Tuple<double, double>, FSharpFunc<Tuple<double, double>, Tuple<double, double>>> reduction = FuncConvert.FromFunc<Tuple<double, double>, Tuple<double, double>, Tuple<double, double>>((a, e) => new Tuple<double, double>(a.Item1 + e.Item1, a.Item2 + e.Item2));
      // The fold starts from the package's own counts, so its own diagrams count once alongside
      // every descendant's totals.
      Tuple<double, double> tuple = ArrayModule.Fold(reduction, getMetric(db, element), array1);
      aggMetric(db, element, tuple.Item1, tuple.Item2);
      return tuple;
    }
  }
}
