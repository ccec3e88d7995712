/*
 * Looks up, creates and reads "Complexity" metrics on model elements through an F# map keyed by
 * metric name. It also supplies the closure objects that F# code passes to Seq, Array and query
 * operations. The map is only read here: new metrics are appended to the element's Metrics
 * collection, never inserted into the map. The nested closures are stateless singletons, except
 * the pair adders and the package filter, which carry captured values.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Linq;
using EA.Gen.Model;

namespace Complexity
{
  internal static class MetricStore
  {
    /// <summary>
    /// Returns the metric named name from the map, or creates one typed "Complexity" with no value
    /// set and appends it to e.Metrics. The map is not changed, so a later lookup in the same map
    /// still misses the new metric, and a repeat call with that map appends another one.
    /// </summary>
    internal static ObjectMetric GetOrAddMetric(Element e, FSharpMap<string, ObjectMetric> @set, string name)
    {
      // TryFind returns null for None, which is how the null check below detects a miss.
      FSharpOption<ObjectMetric> found = @set.TryFind(name);
      if (found != null)
      {
        return found.Value;
      }

      ObjectMetric metric = new ObjectMetric();
      metric.Metric = name;
      metric.MetricType = "Complexity";
      e.Metrics.Add(metric);
      return metric;
    }

    /// <summary>
    /// Reads a metric's value, treating both a missing name and a present metric with no EValue as
    /// 0; for example, an absent name returns 0d rather than failing.
    /// </summary>
    internal static double GetMetricValue(FSharpMap<string, ObjectMetric> @set, string name)
    {
      FSharpOption<ObjectMetric> found = @set.TryFind(name);
      if (found != null)
      {
        return found.Value.EValue.GetValueOrDefault();
      }

      return 0d;
    }

    /// <summary>
    /// Same lookup as GetOrAddMetric, but a newly created metric starts with EValue 0 so later
    /// reads and sums see a number, not null; an existing metric is returned untouched even if its
    /// EValue is null.
    /// </summary>
    internal static ObjectMetric GetOrAddZeroMetric(Element e, FSharpMap<string, ObjectMetric> @set, string name)
    {
      FSharpOption<ObjectMetric> found = @set.TryFind(name);
      if (found != null)
      {
        return found.Value;
      }

      ObjectMetric metric = new ObjectMetric();
      metric.Metric = name;
      metric.MetricType = "Complexity";
      metric.EValue = 0d;
      e.Metrics.Add(metric);
      return metric;
    }

    /// <summary>
    /// Returns a new array of the diagrams whose PackageId equals i; diagrams with no PackageId
    /// never match, and an empty input gives an empty array.
    /// </summary>
    internal static Diagram[] DiagramsInPackage(Diagram[] pd, int i)
    {
      return ArrayModule.Filter(new DiagramPackageFilter(i), pd);
    }


    /// <summary>
    /// Second stage of a curried pair sum: holds the first pair and adds the argument pair to it
    /// component by component.
    /// </summary>
    [Serializable]
    internal sealed class IntPairAdder : FSharpFunc<Tuple<int, int>, Tuple<int, int>>
    {

      public int firstTotal;

      public int secondTotal;

      [DebuggerNonUserCode]
      internal IntPairAdder(int firstTotal, int secondTotal)
      {
        this.firstTotal = firstTotal;
        this.secondTotal = secondTotal;
      }

      public override Tuple<int, int> Invoke(Tuple<int, int> tupledArg)
      {
        int first = tupledArg.Item1;
        int second = tupledArg.Item2;
        // Example: captured (2, 3) plus argument (4, 1) gives (6, 4).
        return new Tuple<int, int>(firstTotal + first, secondTotal + second);
      }
    }

    /// <summary>
    /// Curried two-pair adder in the shape F# folds and reductions take: Invoke on the first pair
    /// returns an IntPairAdder capturing it, which is then applied to the second pair.
    /// </summary>
    [Serializable]
    internal sealed class ComplexityFolder : FSharpFunc<Tuple<int, int>, FSharpFunc<Tuple<int, int>, Tuple<int, int>>>
    {
      [DebuggerNonUserCode]
      internal ComplexityFolder()
      {
      }

      public override FSharpFunc<Tuple<int, int>, Tuple<int, int>> Invoke(Tuple<int, int> tupledArg)
      {
        int first = tupledArg.Item1;
        int second = tupledArg.Item2;
        return new IntPairAdder(first, second);
      }

      /// <summary>
      /// One shared instance serves every call, since the folder keeps no state of its own.
      /// </summary>
      internal static readonly ComplexityFolder Instance;

      static ComplexityFolder()
      {
        Instance = new ComplexityFolder();
      }
    }

    /// <summary>
    /// Wraps one metric as a single-element query source, for a query clause that iterates once per
    /// metric.
    /// </summary>
    [Serializable]
    internal sealed class MetricQuerySource : FSharpFunc<ObjectMetric, QuerySource<ObjectMetric, object>>
    {
      [DebuggerNonUserCode]
      internal MetricQuerySource()
      {
      }

      public override QuerySource<ObjectMetric, object> Invoke(ObjectMetric r)
      {
        return new QuerySource<ObjectMetric, object>(SeqModule.Singleton(r));
      }

      internal static readonly MetricQuerySource Instance;

      static MetricQuerySource()
      {
        Instance = new MetricQuerySource();
      }
    }

    /// <summary>
    /// Query predicate keeping only metrics whose MetricType is exactly "Complexity", the type the
    /// GetOrAdd methods assign; string.Equals here is ordinal and case-sensitive.
    /// </summary>
    [Serializable]
    internal sealed class ComplexityMetricFilter : FSharpFunc<ObjectMetric, bool>
    {
      [DebuggerNonUserCode]
      internal ComplexityMetricFilter()
      {
      }

      public override bool Invoke(ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly ComplexityMetricFilter Instance;

      static ComplexityMetricFilter()
      {
        Instance = new ComplexityMetricFilter();
      }
    }

    /// <summary>
    /// Pairs each metric with its Metric name, the key shape of the FSharpMap&lt;string,
    /// ObjectMetric&gt; parameters above.
    /// </summary>
    [Serializable]
    internal sealed class MetricKeyPair : FSharpFunc<ObjectMetric, Tuple<string, ObjectMetric>>
    {
      [DebuggerNonUserCode]
      internal MetricKeyPair()
      {
      }

      public override Tuple<string, ObjectMetric> Invoke(ObjectMetric r)
      {
        return new Tuple<string, ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricKeyPair Instance;

      static MetricKeyPair()
      {
        Instance = new MetricKeyPair();
      }
    }

    /// <summary>
    /// Behaves the same as MetricQuerySource.
    /// </summary>
    [Serializable]
    internal sealed class MetricQuerySourceB : FSharpFunc<ObjectMetric, QuerySource<ObjectMetric, object>>
    {
      [DebuggerNonUserCode]
      internal MetricQuerySourceB()
      {
      }

      public override QuerySource<ObjectMetric, object> Invoke(ObjectMetric r)
      {
        return new QuerySource<ObjectMetric, object>(SeqModule.Singleton(r));
      }

      internal static readonly MetricQuerySourceB Instance;

      static MetricQuerySourceB()
      {
        Instance = new MetricQuerySourceB();
      }
    }

    /// <summary>
    /// Same predicate as ComplexityMetricFilter.
    /// </summary>
    [Serializable]
    internal sealed class ComplexityMetricFilterB : FSharpFunc<ObjectMetric, bool>
    {
      [DebuggerNonUserCode]
      internal ComplexityMetricFilterB()
      {
      }

      public override bool Invoke(ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly ComplexityMetricFilterB Instance;

      static ComplexityMetricFilterB()
      {
        Instance = new ComplexityMetricFilterB();
      }
    }

    /// <summary>
    /// Same name-and-metric pairing as MetricKeyPair.
    /// </summary>
    [Serializable]
    internal sealed class MetricKeyPairB : FSharpFunc<ObjectMetric, Tuple<string, ObjectMetric>>
    {
      [DebuggerNonUserCode]
      internal MetricKeyPairB()
      {
      }

      public override Tuple<string, ObjectMetric> Invoke(ObjectMetric r)
      {
        return new Tuple<string, ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricKeyPairB Instance;

      static MetricKeyPairB()
      {
        Instance = new MetricKeyPairB();
      }
    }

    /// <summary>
    /// Behaves the same as MetricQuerySource.
    /// </summary>
    [Serializable]
    internal sealed class MetricQuerySourceC : FSharpFunc<ObjectMetric, QuerySource<ObjectMetric, object>>
    {
      [DebuggerNonUserCode]
      internal MetricQuerySourceC()
      {
      }

      public override QuerySource<ObjectMetric, object> Invoke(ObjectMetric r)
      {
        return new QuerySource<ObjectMetric, object>(SeqModule.Singleton(r));
      }

      internal static readonly MetricQuerySourceC Instance;

      static MetricQuerySourceC()
      {
        Instance = new MetricQuerySourceC();
      }
    }

    /// <summary>
    /// Same predicate as ComplexityMetricFilter.
    /// </summary>
    [Serializable]
    internal sealed class ComplexityMetricFilterC : FSharpFunc<ObjectMetric, bool>
    {
      [DebuggerNonUserCode]
      internal ComplexityMetricFilterC()
      {
      }

      public override bool Invoke(ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly ComplexityMetricFilterC Instance;

      static ComplexityMetricFilterC()
      {
        Instance = new ComplexityMetricFilterC();
      }
    }

    /// <summary>
    /// Same name-and-metric pairing as MetricKeyPair.
    /// </summary>
    [Serializable]
    internal sealed class MetricKeyPairC : FSharpFunc<ObjectMetric, Tuple<string, ObjectMetric>>
    {
      [DebuggerNonUserCode]
      internal MetricKeyPairC()
      {
      }

      public override Tuple<string, ObjectMetric> Invoke(ObjectMetric r)
      {
        return new Tuple<string, ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricKeyPairC Instance;

      static MetricKeyPairC()
      {
        Instance = new MetricKeyPairC();
      }
    }

    /// <summary>
    /// Captures the package id i so DiagramsInPackage can test each diagram against it.
    /// </summary>
    [Serializable]
    internal sealed class DiagramPackageFilter : FSharpFunc<Diagram, bool>
    {
      public int i;

      [DebuggerNonUserCode]
      internal DiagramPackageFilter(int i)
      {
        this.i = i;
      }

      public override bool Invoke(Diagram d)
      {
        int? packageId = d.PackageId;
        // A null PackageId yields false instead of throwing on Value.
        return packageId.HasValue && packageId.Value == i;
      }
    }

    /// <summary>
    /// Double counterpart of IntPairAdder: adds the captured pair to the argument pair component by
    /// component, e.g. (1.5, 2) plus (0.5, 1) gives (2, 3).
    /// </summary>
    [Serializable]
    internal sealed class DoublePairAdder : FSharpFunc<Tuple<double, double>, Tuple<double, double>>
    {

      public double firstTotal;

      public double secondTotal;

      [DebuggerNonUserCode]
      internal DoublePairAdder(double firstTotal, double secondTotal)
      {
        this.firstTotal = firstTotal;
        this.secondTotal = secondTotal;
      }

      public override Tuple<double, double> Invoke(Tuple<double, double> tupledArg)
      {
        double first = tupledArg.Item1;
        double second = tupledArg.Item2;
        return new Tuple<double, double>(firstTotal + first, secondTotal + second);
      }
    }

    /// <summary>
    /// Double counterpart of ComplexityFolder, returning a DoublePairAdder that captures the first
    /// pair.
    /// </summary>
    [Serializable]
    internal sealed class DoublePairFolder : FSharpFunc<Tuple<double, double>, FSharpFunc<Tuple<double, double>, Tuple<double, double>>>
    {
      [DebuggerNonUserCode]
      internal DoublePairFolder()
      {
      }

      public override FSharpFunc<Tuple<double, double>, Tuple<double, double>> Invoke(Tuple<double, double> tupledArg)
      {
        double first = tupledArg.Item1;
        double second = tupledArg.Item2;
        return new DoublePairAdder(first, second);
      }

      internal static readonly DoublePairFolder Instance;

      static DoublePairFolder()
      {
        Instance = new DoublePairFolder();
      }
    }

  }
}
