using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Linq;
using EA.Gen.Model;

namespace Complexity
{
  internal static partial class DataInputQueries
  {
    /// <summary>
    /// Returns true when any element of the list is structurally equal to i, using F# equality. An
    /// empty list gives false. The fold keeps walking the whole list after a match, so the cost is
    /// always linear in its length.
    /// </summary>
    internal static bool ListContains<T> (T i, Microsoft.FSharp.Collections.FSharpList<T> l)
    {
      return Microsoft.FSharp.Collections.ListModule.Fold<T, bool>(new DataInputQueries.EqualityFolder<T>(i), false, l);
    }

    /// <summary>
    /// Reports whether element t already carries a problem whose text equals the name that
    /// problemName builds for e and t. Callers use it so that the same problem is not recorded
    /// twice. A t with no problems gives false.
    /// </summary>
    internal static bool HasProblem(EA.Gen.Hub.Script.DataInputValidation @this, EA.Gen.Model.Element e, EA.Gen.Model.Element t)
    {
      EA.Gen.Hub.Script.DataInputValidation validation = @this;
      System.Collections.Generic.ICollection<EA.Gen.Model.ObjectProblem> problems = t.Problems;
      return Microsoft.FSharp.Collections.SeqModule.Fold<EA.Gen.Model.ObjectProblem, bool>((Microsoft.FSharp.Core.FSharpFunc<bool, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.ObjectProblem, bool>>)new DataInputQueries.ProblemMatchFolder(e, t, validation), false, (System.Collections.Generic.IEnumerable<EA.Gen.Model.ObjectProblem>)problems);
    }


    /// <summary>
    /// Fold step that asks findTarget whether the given element leads to target. Once a branch
    /// returns true, the rest of the branches are skipped.
    /// </summary>
    [Serializable]
    internal sealed class TargetSearchFolder : OptimizedClosures.FSharpFunc<bool, EA.Gen.Model.Element, bool>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;
      public EA.Gen.Model.Element start;
      public EA.Gen.Model.Element target;
      public FSharpList<int> path;

      public override bool Invoke(bool found, EA.Gen.Model.Element element)
      {
        if (found)
        {
          return found;
        }

        // The start id is prepended to path before recursing, so the visited list grows by one
        // node at each level. For example, with start.Id 7 and path [3; 5], the recursive call
        // receives [7; 3; 5]. The start's ObjectType is passed down in place of the caller's type.
        return this.@this.findTarget(element, target, start.ObjectType, Operators.op_Append<int>(FSharpList<int>.Cons(start.Id, FSharpList<int>.Empty), path));
      }
    }

    [Serializable]
    internal sealed class DataOutputConnectorFilter : FSharpFunc<EA.Gen.Model.Connector, bool>
    {
      [DebuggerNonUserCode]
      internal DataOutputConnectorFilter()
      {
      }

      /// <summary>
      /// Both the connector type and the stereotype must match exactly and with case sensitivity. A
      /// Dependency with any other stereotype is rejected.
      /// </summary>
      public override bool Invoke(EA.Gen.Model.Connector i)
      {

        if (string.Equals(i.ConnectorType, "Dependency"))
        {
           return string.Equals(i.Stereotype, "DataOutputAssociation");
        }

        return false;
      }

      internal static readonly DataInputQueries.DataOutputConnectorFilter Instance;

      static DataOutputConnectorFilter()
      {
        DataInputQueries.DataOutputConnectorFilter.Instance = new DataInputQueries.DataOutputConnectorFilter();
      }
    }

    [Serializable]
    internal sealed class ControlFlowConnectorFilter : FSharpFunc<EA.Gen.Model.Connector, bool>
    {
      [DebuggerNonUserCode]
      internal ControlFlowConnectorFilter()
      {
      }

      /// <summary>
      /// Comparison is exact and case sensitive, and a null ConnectorType never matches.
      /// </summary>
      public override bool Invoke(EA.Gen.Model.Connector i)
      {
        return string.Equals(i.ConnectorType, "ControlFlow");
      }

      internal static readonly DataInputQueries.ControlFlowConnectorFilter Instance;

      static ControlFlowConnectorFilter()
      {
        DataInputQueries.ControlFlowConnectorFilter.Instance = new DataInputQueries.ControlFlowConnectorFilter();
      }
    }

    /// <summary>
    /// Fold step used by ListContains. After found turns true it is returned unchanged, so the
    /// result is a logical OR over all items.
    /// </summary>
    [Serializable]
    internal sealed class EqualityFolder<T> : OptimizedClosures.FSharpFunc<bool, T, bool>
    {
      public T i;

      [DebuggerNonUserCode]
      internal EqualityFolder(T i)
      {
        this.i = i;
      }

      public override bool Invoke(bool found, T item)
      {
        if (found)
        {
          return found;
        }

        // Uses F# generic equality, so records and unions compare by structure, and null equals
        // null.
        return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<T>(item, i);
      }
    }

    /// <summary>
    /// Keeps only targets t on which e has no recorded problem yet. This is the negation of
    /// HasProblem.
    /// </summary>
    [Serializable]
    internal sealed class ElementPredicateClosure : FSharpFunc<EA.Gen.Model.Element, bool>
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public EA.Gen.Model.Element e;

      public override bool Invoke(EA.Gen.Model.Element t)
      {
        return !DataInputQueries.HasProblem(this.@this, e, t);
      }
    }

    [Serializable]
    internal sealed class ReadWriteFilter : FSharpFunc<EA.Gen.Model.Element, bool>
    {
      [DebuggerNonUserCode]
      internal ReadWriteFilter()
      {
      }

      public override bool Invoke(EA.Gen.Model.Element t)
      {
        // Only elements whose ObjectType is exactly Artifact pass this filter.
        return string.Equals(t.ObjectType, "Artifact");
      }

      internal static readonly DataInputQueries.ReadWriteFilter Instance;

      static ReadWriteFilter()
      {
        DataInputQueries.ReadWriteFilter.Instance = new DataInputQueries.ReadWriteFilter();
      }
    }

    [Serializable]
    internal sealed class ConnectorElementMapper : FSharpFunc<EA.Gen.Model.Connector, EA.Gen.Model.Element>
    {
      [DebuggerNonUserCode]
      internal ConnectorElementMapper()
      {
      }

      public override EA.Gen.Model.Element Invoke(EA.Gen.Model.Connector c)
      {
        // Maps each connector to its source end. Applied to data output connectors, this yields
        // the elements that write the data.
        return c.StartElement;
      }

      internal static readonly DataInputQueries.ConnectorElementMapper Instance;

      static ConnectorElementMapper()
      {
        DataInputQueries.ConnectorElementMapper.Instance = new DataInputQueries.ConnectorElementMapper();
      }
    }

    [Serializable]
    internal sealed class ProblemReporter : FSharpFunc<EA.Gen.Model.Element, Microsoft.FSharp.Core.Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public EA.Gen.Model.Element e;

      public EA.Gen.Model.Sparx db;

      /// <summary>
      /// Records the problem for the pair e and t in db. Returning null stands for the F# unit
      /// value.
      /// </summary>
      public override Microsoft.FSharp.Core.Unit Invoke(EA.Gen.Model.Element t)
      {
        this.@this.createProblem(e, t, db);
        return null;
      }
    }

    [Serializable]
    internal sealed class PriorWriteFilter : FSharpFunc<EA.Gen.Model.Element, bool>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public EA.Gen.Model.Element e;

      public override bool Invoke(EA.Gen.Model.Element t)
      {
        // Keeps a target t only when findTarget cannot reach it from e, starting with no type
        // filter and an empty path. These targets are the unreachable ones that need a problem.
        return !this.@this.findTarget(e, t, null, FSharpList<int>.Empty);
      }
    }


    [Serializable]
    internal sealed partial class ProblemMatchFolder : OptimizedClosures.FSharpFunc<bool, EA.Gen.Model.ObjectProblem, bool>
    {

      public EA.Gen.Model.Element e;

      public EA.Gen.Model.Element t;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      internal ProblemMatchFolder(EA.Gen.Model.Element e, EA.Gen.Model.Element t, EA.Gen.Hub.Script.DataInputValidation @this)
      {
        this.e = e;
        this.t = t;
        this.@this = @this;
      }

      /// <summary>
      /// Stops at the first problem whose text equals the generated name. Equality is ordinal and
      /// case sensitive, so a problem with differently cased text does not count as a duplicate.
      /// </summary>
      public override bool Invoke(bool found, EA.Gen.Model.ObjectProblem problem)
      {
        if (found)
        {
          return found;
        }

        return string.Equals(problem.Problem, this.@this.problemName(e, t));
      }
    }
  }

  internal static class MetricStore
  {
    /// <summary>
    /// Returns the metric called name from set. When it is missing, a new Complexity metric is
    /// created and added to e.Metrics. The map itself is not updated, so a second call with the
    /// same stale map adds a second metric of that name. Unlike GetOrAddZeroMetric, the new
    /// metric's EValue is left unset.
    /// </summary>
    internal static EA.Gen.Model.ObjectMetric GetOrAddMetric(EA.Gen.Model.Element e, Microsoft.FSharp.Collections.FSharpMap<string, EA.Gen.Model.ObjectMetric> @set, string name)
    {
      Microsoft.FSharp.Core.FSharpOption<EA.Gen.Model.ObjectMetric> found = @set.TryFind(name);
      // An FSharpOption of None is represented as null, so a null here means the key was not
      // found.
      if ((object)found == null)
      {
      }
      else
      {
        return found.Value;
      }

      EA.Gen.Model.ObjectMetric metric = new EA.Gen.Model.ObjectMetric();
      metric.Metric = name;
      metric.MetricType = "Complexity";
      e.Metrics.Add(metric);
      return metric;
    }

    /// <summary>
    /// A missing metric and a metric whose EValue is null both read as 0.
    /// </summary>
    internal static double GetMetricValue(Microsoft.FSharp.Collections.FSharpMap<string, EA.Gen.Model.ObjectMetric> @set, string name)
    {
      Microsoft.FSharp.Core.FSharpOption<EA.Gen.Model.ObjectMetric> found = @set.TryFind(name);
      if ((object)found == null)
      {
      }
      else
      {
        Microsoft.FSharp.Core.FSharpOption<EA.Gen.Model.ObjectMetric> option = found;
        EA.Gen.Model.ObjectMetric metric = option.Value;
        System.Nullable<double> value = metric.EValue;
        return value.GetValueOrDefault();
      }

      return 0d;
    }

    /// <summary>
    /// Same as GetOrAddMetric, but a new metric starts with EValue 0. Later reads of it therefore
    /// see an explicit zero rather than an unset value.
    /// </summary>
    internal static EA.Gen.Model.ObjectMetric GetOrAddZeroMetric(EA.Gen.Model.Element e, Microsoft.FSharp.Collections.FSharpMap<string, EA.Gen.Model.ObjectMetric> @set, string name)
    {
      Microsoft.FSharp.Core.FSharpOption<EA.Gen.Model.ObjectMetric> found = @set.TryFind(name);
      if ((object)found == null)
      {
      }
      else
      {
        return found.Value;
      }

      EA.Gen.Model.ObjectMetric metric = new EA.Gen.Model.ObjectMetric();
      metric.Metric = name;
      metric.MetricType = "Complexity";
      metric.EValue = 0d;
      e.Metrics.Add(metric);
      return metric;
    }

    /// <summary>
    /// Returns the diagrams whose PackageId equals i, in their original order. Diagrams with no
    /// PackageId are always excluded, and an empty input gives an empty array.
    /// </summary>
    internal static EA.Gen.Model.Diagram[] DiagramsInPackage(EA.Gen.Model.Diagram[] pd, int i)
    {
      return Microsoft.FSharp.Collections.ArrayModule.Filter<EA.Gen.Model.Diagram>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Diagram, bool>)new MetricStore.DiagramPackageFilter(i), pd);
    }


    /// <summary>
    /// Second half of a curried pair adder. It adds the captured totals to the incoming pair
    /// component by component. Sums use unchecked int arithmetic and wrap on overflow.
    /// </summary>
    [global::System.Serializable]
    internal sealed class IntPairAdder : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<int, int>, global::System.Tuple<int, int>>
    {

      public int firstTotal;

      public int secondTotal;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal IntPairAdder(int firstTotal, int secondTotal)
      {
        this.firstTotal = firstTotal;
        this.secondTotal = secondTotal;
      }

      public override global::System.Tuple<int, int> Invoke(global::System.Tuple<int, int> tupledArg)
      {
        int first = tupledArg.Item1;
        int second = tupledArg.Item2;
        return new global::System.Tuple<int, int>(firstTotal + first, secondTotal + second);
      }
    }

    /// <summary>
    /// Curried adder for int pairs, suited to a fold. For example, (2,3) then (4,1) gives (6,4).
    /// </summary>
    [global::System.Serializable]
    internal sealed class ComplexityFolder : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<int, int>, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<int, int>, global::System.Tuple<int, int>>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ComplexityFolder()
      {
      }

      public override global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<int, int>, global::System.Tuple<int, int>> Invoke(global::System.Tuple<int, int> tupledArg)
      {
        int first = tupledArg.Item1;
        int second = tupledArg.Item2;
        return new global::Complexity.MetricStore.IntPairAdder(first, second);
      }

      internal static readonly MetricStore.ComplexityFolder Instance;

      static ComplexityFolder()
      {
        global::Complexity.MetricStore.ComplexityFolder.Instance = new global::Complexity.MetricStore.ComplexityFolder();
      }
    }

    /// <summary>
    /// Wraps one metric as a single-item query source, so that a query expression can expand each
    /// row into itself.
    /// </summary>
    [global::System.Serializable]
    internal sealed class MetricQuerySource : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricQuerySource()
      {
      }

      public override global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>(global::Microsoft.FSharp.Collections.SeqModule.Singleton<global::EA.Gen.Model.ObjectMetric>(r));
      }

      internal static readonly MetricStore.MetricQuerySource Instance;

      static MetricQuerySource()
      {
        global::Complexity.MetricStore.MetricQuerySource.Instance = new global::Complexity.MetricStore.MetricQuerySource();
      }
    }

    /// <summary>
    /// Keeps only metrics whose MetricType is exactly Complexity, which is the type written by
    /// GetOrAddMetric and GetOrAddZeroMetric.
    /// </summary>
    [global::System.Serializable]
    internal sealed class ComplexityMetricFilter : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, bool>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ComplexityMetricFilter()
      {
      }

      public override bool Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly MetricStore.ComplexityMetricFilter Instance;

      static ComplexityMetricFilter()
      {
        global::Complexity.MetricStore.ComplexityMetricFilter.Instance = new global::Complexity.MetricStore.ComplexityMetricFilter();
      }
    }

    /// <summary>
    /// Pairs each metric with its Metric name, giving the keyed form that GetOrAddMetric and
    /// GetMetricValue look up by name.
    /// </summary>
    [global::System.Serializable]
    internal sealed class MetricKeyPair : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricKeyPair()
      {
      }

      public override global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricStore.MetricKeyPair Instance;

      static MetricKeyPair()
      {
        global::Complexity.MetricStore.MetricKeyPair.Instance = new global::Complexity.MetricStore.MetricKeyPair();
      }
    }

    [global::System.Serializable]
    internal sealed class MetricQuerySourceB : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricQuerySourceB()
      {
      }

      public override global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>(global::Microsoft.FSharp.Collections.SeqModule.Singleton<global::EA.Gen.Model.ObjectMetric>(r));
      }

      internal static readonly MetricStore.MetricQuerySourceB Instance;

      static MetricQuerySourceB()
      {
        global::Complexity.MetricStore.MetricQuerySourceB.Instance = new global::Complexity.MetricStore.MetricQuerySourceB();
      }
    }

    [global::System.Serializable]
    internal sealed class ComplexityMetricFilterB : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, bool>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ComplexityMetricFilterB()
      {
      }

      public override bool Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly MetricStore.ComplexityMetricFilterB Instance;

      static ComplexityMetricFilterB()
      {
        global::Complexity.MetricStore.ComplexityMetricFilterB.Instance = new global::Complexity.MetricStore.ComplexityMetricFilterB();
      }
    }

    [global::System.Serializable]
    internal sealed class MetricKeyPairB : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricKeyPairB()
      {
      }

      public override global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricStore.MetricKeyPairB Instance;

      static MetricKeyPairB()
      {
        global::Complexity.MetricStore.MetricKeyPairB.Instance = new global::Complexity.MetricStore.MetricKeyPairB();
      }
    }

    [global::System.Serializable]
    internal sealed class MetricQuerySourceC : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricQuerySourceC()
      {
      }

      public override global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::Microsoft.FSharp.Linq.QuerySource<global::EA.Gen.Model.ObjectMetric, object>(global::Microsoft.FSharp.Collections.SeqModule.Singleton<global::EA.Gen.Model.ObjectMetric>(r));
      }

      internal static readonly MetricStore.MetricQuerySourceC Instance;

      static MetricQuerySourceC()
      {
        global::Complexity.MetricStore.MetricQuerySourceC.Instance = new global::Complexity.MetricStore.MetricQuerySourceC();
      }
    }

    [global::System.Serializable]
    internal sealed class ComplexityMetricFilterC : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, bool>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal ComplexityMetricFilterC()
      {
      }

      public override bool Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return string.Equals(r.MetricType, "Complexity");
      }

      internal static readonly MetricStore.ComplexityMetricFilterC Instance;

      static ComplexityMetricFilterC()
      {
        global::Complexity.MetricStore.ComplexityMetricFilterC.Instance = new global::Complexity.MetricStore.ComplexityMetricFilterC();
      }
    }

    [global::System.Serializable]
    internal sealed class MetricKeyPairC : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.ObjectMetric, global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal MetricKeyPairC()
      {
      }

      public override global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric> Invoke(global::EA.Gen.Model.ObjectMetric r)
      {
        return new global::System.Tuple<string, global::EA.Gen.Model.ObjectMetric>(r.Metric, r);
      }

      internal static readonly MetricStore.MetricKeyPairC Instance;

      static MetricKeyPairC()
      {
        global::Complexity.MetricStore.MetricKeyPairC.Instance = new global::Complexity.MetricStore.MetricKeyPairC();
      }
    }

    /// <summary>
    /// Captures the package id i to compare against each diagram's nullable PackageId.
    /// </summary>
    [global::System.Serializable]
    internal sealed class DiagramPackageFilter : global::Microsoft.FSharp.Core.FSharpFunc<global::EA.Gen.Model.Diagram, bool>
    {
      public int i;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal DiagramPackageFilter(int i)
      {
        this.i = i;
      }

      public override bool Invoke(global::EA.Gen.Model.Diagram d)
      {
        System.Nullable<int> packageId = d.PackageId;
        return packageId.HasValue && packageId.Value == i;
      }
    }

    [global::System.Serializable]
    internal sealed class DoublePairAdder : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<double, double>, global::System.Tuple<double, double>>
    {

      public double firstTotal;

      public double secondTotal;

      [global::System.Diagnostics.DebuggerNonUserCode]
      internal DoublePairAdder(double firstTotal, double secondTotal)
      {
        this.firstTotal = firstTotal;
        this.secondTotal = secondTotal;
      }

      public override global::System.Tuple<double, double> Invoke(global::System.Tuple<double, double> tupledArg)
      {
        double first = tupledArg.Item1;
        double second = tupledArg.Item2;
        return new global::System.Tuple<double, double>(firstTotal + first, secondTotal + second);
      }
    }

    /// <summary>
    /// Double version of ComplexityFolder. For example, (1.5,2.0) then (0.5,1.0) gives (2.0,3.0).
    /// </summary>
    [global::System.Serializable]
    internal sealed class DoublePairFolder : global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<double, double>, global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<double, double>, global::System.Tuple<double, double>>>
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal DoublePairFolder()
      {
      }

      public override global::Microsoft.FSharp.Core.FSharpFunc<global::System.Tuple<double, double>, global::System.Tuple<double, double>> Invoke(global::System.Tuple<double, double> tupledArg)
      {
        double first = tupledArg.Item1;
        double second = tupledArg.Item2;
        return new global::Complexity.MetricStore.DoublePairAdder(first, second);
      }

      internal static readonly MetricStore.DoublePairFolder Instance;

      static DoublePairFolder()
      {
        global::Complexity.MetricStore.DoublePairFolder.Instance = new global::Complexity.MetricStore.DoublePairFolder();
      }
    }

  }
}
