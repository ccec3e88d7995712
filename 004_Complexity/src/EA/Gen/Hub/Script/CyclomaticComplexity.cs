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
        allElementComplexity(db);
        allPackageComplexity(db);
        Package[] measured = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => p).ToArray();
        var ids = new System.Collections.Generic.HashSet<int>(measured.Select(p => p.Id));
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
    /// Sums link and element counts over all given diagrams and returns (complexity, nodes, edges),
    /// with elements as nodes and links as edges. For example, two diagrams with 3 links/4 elements
    /// and 2 links/1 element give edges 5 and nodes 5. An empty array gives (simpleComplexity(0,
    /// 0), 0, 0).
    /// </summary>
    internal Tuple<double, double, double> complexity(Diagram[] ds)
    {

      CyclomaticComplexity _this = this;
      FSharpFunc<Tuple<int, int>, FSharpFunc<Tuple<int, int>, Tuple<int, int>>> aggregateFunc = FuncConvert.FromFunc<Tuple<int, int>, Tuple<int, int>, Tuple<int, int>>((a, e) => new Tuple<int, int>(a.Item1 + e.Item1, a.Item2 + e.Item2));
      Tuple<int, int> zero = new Tuple<int, int>(0, 0);
      if (ds == null)
        throw new ArgumentNullException("array");
      Tuple<int, int>[] tupleArray = new Tuple<int, int>[ds.Length];
      Tuple<int, int> state = zero;
      FSharpFunc<Tuple<int, int>, FSharpFunc<Tuple<int, int>, Tuple<int, int>>> reduction = aggregateFunc;
      for (int index = 0; index < tupleArray.Length; ++index)
      {
        Tuple<int, int>[] tupleArray2 = tupleArray;
        int index1 = index;
        Diagram diagram = ds[index];
        int count = diagram.Links.Count;
        diagram = ds[index];
        int count1 = diagram.Elements.Count;
        tupleArray2[index1] = new Tuple<int, int>(count, count1);
      }
      // Folds the per-diagram pairs component-wise, starting from (0, 0).
      Tuple<int, int> tuple2 = ArrayModule.Fold(reduction, state, tupleArray);
      int links = tuple2.Item1;
      int elements = tuple2.Item2;
      double num1 = links;
      double num2 = elements;
      // simpleComplexity takes edges first, then nodes, the same order aggMetric uses. The tuple
      // order (complexity, nodes, edges) matches the argument order of metric.
      return new Tuple<double, double, double>(_this.simpleComplexity(num1, num2), num2, num1);
    }

    /// <summary>
    /// Writes the three plain metrics onto the element. It only changes tracked entities, so the
    /// caller must call SaveChanges.
    /// </summary>
    internal void metric(Sparx db, Element e, double c, double n, double a)
    {
      // Indexes the existing metrics by key so GetOrAddMetric can reuse a matching metric. With
      // duplicate keys, Map.ofSeq keeps the last one.
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      MetricStore.GetOrAddMetric(e, obj, "Cyclomatic Complexity").EValue = new double?(c);
      MetricStore.GetOrAddMetric(e, obj, "Nodes").EValue = new double?(n);
      MetricStore.GetOrAddMetric(e, obj, "Edges").EValue = new double?(a);
    }

    /// <summary>
    /// Returns (nodes, edges) as stored by metric. aggregatePackage therefore depends on the
    /// element's own metrics having been written earlier.
    /// </summary>
    internal Tuple<double, double> getMetric(Sparx db, Element e)
    {
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      return new Tuple<double, double>(MetricStore.GetMetricValue(obj, "Nodes"), MetricStore.GetMetricValue(obj, "Edges"));
    }

    /// <summary>
    /// Writes the subtree totals as aggregate metrics. Complexity is recomputed from the summed
    /// nodes and edges, not summed from the children's complexities.
    /// </summary>
    internal void aggMetric(Sparx db, Element e, double n, double a)
    {
      CyclomaticComplexity _this = this;
      FSharpMap<string, ObjectMetric> obj = MapModule.OfSeq(e.Metrics.Select(m => new Tuple<string, ObjectMetric>(m.Key, m)));
      double num = _this.simpleComplexity(a, n);
      MetricStore.GetOrAddZeroMetric(e, obj, "Cyclomatic Complexity").EValue = new double?(num);
      MetricStore.GetOrAddZeroMetric(e, obj, "Aggregate Nodes").EValue = new double?(n);
      MetricStore.GetOrAddZeroMetric(e, obj, "Aggregate Edges").EValue = new double?(a);
    }

    /// <summary>
    /// A package element is routed to packageComplexity. Any other element is measured from the
    /// first diagram whose parent is that element. An unknown GUID, or an element without such a
    /// diagram, returns without saving.
    /// </summary>
    internal void elementComplexity(Sparx db, string guid)
    {
      CyclomaticComplexity _this = this;
      Element element = db.Elements.Where(r => r.GUID == guid).FirstOrDefault();
      if (element == null)
        return;
      if (string.Equals(element.ObjectType, "Package"))
      {
        _this.packageComplexity(db, element.GUID);
      }
      else
      {
        // ParentID.Value is used inside the query expression, so it is translated to SQL rather
        // than evaluated in memory.
        Diagram diagram = db.Diagrams.Where(d => d.ParentID.Value == element.Id).FirstOrDefault();
        if (diagram == null)
          return;
        Tuple<double, double, double> tuple = _this.complexity(new Diagram[1]
        {
          diagram
        });
        double x;
        double a;
        double elements;
        _this.metric(db, element, x = tuple.Item1, a = tuple.Item2, elements = tuple.Item3);
        int num = db.SaveChanges();
      }
    }

    /// <summary>
    /// Measures all diagrams directly in the package. Child packages are not included;
    /// aggregatePackage adds them.
    /// </summary>
    internal void packageComplexity(Sparx db, string guid)
    {
      CyclomaticComplexity _this = this;
      // Package and element are matched by sharing the same GUID.
      var row = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => new { p, e }).Where(x => x.e.GUID == guid).FirstOrDefault();
      Tuple<Package, Element> tuple = row == null ? null : new Tuple<Package, Element>(row.p, row.e);
      Package item1 = tuple?.Item1;
      Element item2 = tuple?.Item2;
      // With the inner join, a non-null row yields both the package and the element.
      if (item1 != null || item2 != null)
      {
        tuple = new Tuple<Package, Element>(item1, item2);
        item1 = tuple.Item1;
        item2 = tuple.Item2;
        CyclomaticComplexity _this_ = _this;
        Diagram[] array = db.Diagrams.Where(d => d.PackageId.HasValue && d.PackageId.Value == item1.Id).ToArray();
        Tuple<double, double, double> tuple1 = _this_.complexity(array);
        double x;
        double a;
        double elements;
        _this.metric(db, item2, x = tuple1.Item1, a = tuple1.Item2, elements = tuple1.Item3);
      }
      else
        Log.Error("Package {0} not found", guid);
      // Runs even when the package is not found, so other pending changes are saved as well.
      int num = db.SaveChanges();
    }

    /// <summary>
    /// Each element with a DiagramId is measured from that one diagram. Changes are not saved here.
    /// </summary>
    internal void allElementComplexity(Sparx db)
    {
      CyclomaticComplexity _this = this;
      // AsEnumerable moves the Tuple construction out of the query, since the query provider
      // cannot translate Tuple constructors.
      Tuple<Element, Diagram>[] tuple = db.Elements.Join(db.Diagrams, e => e.DiagramId.Value, d => d.Id, (e, d) => new { e, d }).Where(x => x.e.DiagramId.HasValue).AsEnumerable().Select(x => new Tuple<Element, Diagram>(x.e, x.d)).ToArray();
      if (tuple == null)
        throw new ArgumentNullException("array");
      Tuple<Element, Tuple<double, double, double>>[] tupleArray1 = new Tuple<Element, Tuple<double, double, double>>[tuple.Length];
      for (int index = 0; index < tupleArray1.Length; ++index)
      {
        Tuple<Element, Tuple<double, double, double>>[] tupleArray2 = tupleArray1;
        int index1 = index;
        Tuple<Element, Diagram> tuple1 = tuple[index];
        Element element = tuple1.Item1;
        Diagram diagram = tuple1.Item2;
        Tuple<Element, Tuple<double, double, double>> tuple2 = new Tuple<Element, Tuple<double, double, double>>(element, _this.complexity(new Diagram[1]
        {
          diagram
        }));
        tupleArray2[index1] = tuple2;
      }
      Tuple<Element, Tuple<double, double, double>>[] tupleArray3 = tupleArray1;
      if (tupleArray3 == null)
        throw new ArgumentNullException("array");
      foreach (Tuple<Element, Tuple<double, double, double>> tuple3 in tupleArray3)
      {
        Element item1 = tuple3.Item1;
        Tuple<double, double, double> item2 = tuple3.Item2;
        _this.metric(db, item1, item2.Item1, item2.Item2, item2.Item3);
      }
    }

    /// <summary>
    /// Stores per-package metrics for every package. This must run before aggregatePackage, which
    /// reads these values. Changes are not saved here.
    /// </summary>
    internal void allPackageComplexity(Sparx db)
    {
      CyclomaticComplexity _this = this;
      // All package diagrams are loaded once and then split per package in memory by
      // DiagramsInPackage.
      Diagram[] array1 = db.Diagrams.Where(d => d.PackageId.HasValue).ToArray();
      Tuple<int, Element>[] array2 = db.Packages.Join(db.Elements, p => p.GUID, e => e.GUID, (p, e) => new { p.Id, e }).AsEnumerable().Select(x => new Tuple<int, Element>(x.Id, x.e)).ToArray();
      if (array2 == null)
        throw new ArgumentNullException("array");
      Tuple<Element, Diagram[]>[] tupleArray1 = new Tuple<Element, Diagram[]>[array2.Length];
      for (int index = 0; index < tupleArray1.Length; ++index)
      {
        Tuple<Element, Diagram[]>[] tupleArray2 = tupleArray1;
        int index1 = index;
        Tuple<int, Element> tuple = array2[index];
        int id = tuple.Item1;
        Tuple<Element, Diagram[]> tuple1 = new Tuple<Element, Diagram[]>(tuple.Item2, MetricStore.DiagramsInPackage(array1, id));
        tupleArray2[index1] = tuple1;
      }
      Tuple<Element, Diagram[]>[] tupleArray3 = tupleArray1;
      if (tupleArray3 == null)
        throw new ArgumentNullException("array");
      Tuple<Element, Tuple<double, double, double>>[] tupleArray4 = new Tuple<Element, Tuple<double, double, double>>[tupleArray3.Length];
      for (int index = 0; index < tupleArray4.Length; ++index)
      {
        Tuple<Element, Tuple<double, double, double>>[] tupleArray5 = tupleArray4;
        int index1 = index;
        Tuple<Element, Diagram[]> tuple = tupleArray3[index];
        Element element = tuple.Item1;
        Tuple<Element, Tuple<double, double, double>> tuple1 = new Tuple<Element, Tuple<double, double, double>>(element, _this.complexity(tuple.Item2));
        tupleArray5[index1] = tuple1;
      }
      Tuple<Element, Tuple<double, double, double>>[] tupleArray6 = tupleArray4;
      if (tupleArray6 == null)
        throw new ArgumentNullException("array");
      foreach (Tuple<Element, Tuple<double, double, double>> tuple2 in tupleArray6)
      {
        Element item1 = tuple2.Item1;
        Tuple<double, double, double> item2 = tuple2.Item2;
        _this.metric(db, item1, item2.Item1, item2.Item2, item2.Item3);
      }
    }

    /// <summary>
    /// Recursively returns (nodes, edges) for the package and all its descendants, and stores them
    /// as aggregate metrics on every package in the subtree. A package with no matching element
    /// contributes (0, 0), and its children are not visited.
    /// </summary>
    internal Tuple<double, double> aggregatePackage(Sparx db, Package p)
    {
      CyclomaticComplexity _this = this;
      Element element = db.Elements.Where(el => el.GUID == p.GUID).FirstOrDefault();
      if (element == null)
        return new Tuple<double, double>(0.0, 0.0);
      Package[] children = db.Packages.Where(child => child.ParentId.HasValue && child.ParentId.Value == p.Id).ToArray();
      if (children == null)
        throw new ArgumentNullException("array");
      Tuple<double, double>[] array1 = new Tuple<double, double>[children.Length];
      // Children are aggregated first, so their aggregate metrics are written before the parent's.
      for (int index = 0; index < array1.Length; ++index)
        array1[index] = _this.aggregatePackage(db, children[index]);
      CyclomaticComplexity complexityCyclomaticComplexity = _this;
      FSharpFunc<Tuple<double, double>, FSharpFunc<Tuple<double, double>, Tuple<double, double>>> reduction = FuncConvert.FromFunc<Tuple<double, double>, Tuple<double, double>, Tuple<double, double>>((a, e) => new Tuple<double, double>(a.Item1 + e.Item1, a.Item2 + e.Item2));
      // The fold starts from the package's own stored counts. For example, own (4, 3) plus
      // children (2, 1) and (5, 5) gives (11, 9).
      Tuple<double, double> state = _this.getMetric(db, element);
      Tuple<double, double>[] array2 = array1;
      Tuple<double, double> tuple = ArrayModule.Fold(reduction, state, array2);
      double x;
      double a1;
      complexityCyclomaticComplexity.aggMetric(db, element, x = tuple.Item1, a1 = tuple.Item2);
      // The returned totals include the whole subtree, so the parent's sum counts each descendant
      // exactly once.
      return tuple;
    }
  }
}
