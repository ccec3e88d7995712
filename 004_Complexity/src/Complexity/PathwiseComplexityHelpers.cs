/*
 * Gathers diagram elements, enumerates every control-flow path from an element to an EndEvent, and
 * reduces those paths to a path count, the longest length and the summed length for
 * PathwiseComplexity. FindPaths recurses depth first along outgoing ControlFlow connectors into
 * elements listed in refMap. It keeps the visited ancestors newest first and uses
 * CountPathsThrough to drop a branch once a loop through the current element would repeat. The
 * nested F# function objects are the folders, filters and maps passed to the F# collection
 * modules. Some curry a tuple state for folds, others adapt arrays, key metrics by name, or
 * forward measure and createIssue calls to a PathwiseComplexity instance.
 */
using System.Collections.Generic;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Linq;


namespace Complexity {
  using System;


  internal static partial class PathwiseComplexityHelpers {

    /// <summary>
    /// Returns the non-null model elements behind d's diagram objects, in diagram order, copied
    /// into an F# list.
    /// </summary>
    internal static FSharpList<EA.Gen.Model.Element> CollectDiagramElements(EA.Gen.Model.Diagram d) {
      return SeqModule.ToList(SeqModule.Filter(NonNullElementFilter.Instance, SeqModule.Map(DiagramObjectToElement.Instance, d.Elements)));
    }

    /// <summary>
    /// Measures whether the ancestor list l, newest first, already passes twice through the same
    /// loop at e. The non-start, non-end elements are split into segments at each occurrence of
    /// e.Id, and (copies − 1) is summed over the segments. Example with e.Id 5: l [8,5] gives
    /// segments [5,8] and [5], so 0; l [8,5,8,5] gives [5,8],[5,8],[5], with counts 2,2,1, so 2.
    /// </summary>
    internal static int CountPathsThrough(EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l) {
      // No ancestors, so there is no loop to find and the result is 0.
      if (l.Equals(FSharpList<EA.Gen.Model.Element>.Empty, LanguagePrimitives.GenericEqualityComparer)) {
        return 0;
      }
      int id = e.Id;
      // The seed [id] keeps the segment list non-empty, so Head and Tail below never see an empty
      // list.
      FSharpList<FSharpList<int>> seed = FSharpList<FSharpList<int>>.Cons(FSharpList<int>.Cons(id, FSharpList<int>.Empty), FSharpList<FSharpList<int>>.Empty);
      FSharpList<int> open = FSharpList<int>.Empty;
      Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> item = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(seed, open);
      // Unlike the event filter in DBPathwiseComplexityHelpers, NotStartOrEndFilter keeps
      // IntermediateEvent elements, so they take part in segment comparison here.
      Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupledArg = ListModule.Fold(new IdPathAccumulatorFactory(id), item, ListModule.Filter(NotStartOrEndFilter.Instance, l));
      FSharpList<FSharpList<int>> sets = ListModule.Reverse(tupledArg.Item1);
      // The seed comes first after reversal. The ids left after the last occurrence of e are
      // joined onto the seed and moved to the end; for l [8,5,8,5] this gives [[5,8],[5,8],[5]].
      FSharpList<FSharpList<int>> segments = Operators.op_Append(ListModule.Tail(sets), FSharpList<FSharpList<int>>.Cons(Operators.op_Append(ListModule.Head(sets), tupledArg.Item2), FSharpList<FSharpList<int>>.Empty));
      // Each segment maps to the number of segments equal to it, including itself, and
      // SumWithOffset adds count − 1 for each.
      return ListModule.Fold(SumWithOffset.Instance, 0, ListModule.Map(new PathSetCounter(segments), segments));
    }

    /// <summary>
    /// Depth-first search from e that returns paths with each EndEvent-terminated path prepended. A
    /// path is stored as e :: l with the EndEvent first. Branches that reach no EndEvent add
    /// nothing. l must hold only the ancestors of e, newest first.
    /// </summary>
    internal static FSharpList<FSharpList<EA.Gen.Model.Element>> FindPaths(FSharpMap<int, EA.Gen.Model.Element> refMap, EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l, FSharpList<FSharpList<EA.Gen.Model.Element>> paths) {
      var num = ListModule.Filter(new SameIdFilter(e), l).Length;
      // The segment count runs only when e is already among the ancestors. The first pass round a
      // loop is still explored and a repeated pass is pruned, which makes the recursion end on
      // cyclic graphs.
      if ((num >= 1) && (CountPathsThrough(e, l) > 0)) {
        return paths;
      }
      // An EndEvent finishes the path; its outgoing connectors are never followed.
      if (string.Equals(e.Stereotype, "EndEvent")) {
        return Operators.op_Append(FSharpList<FSharpList<EA.Gen.Model.Element>>.Cons(Operators.op_Append(FSharpList<EA.Gen.Model.Element>.Cons(e, FSharpList<EA.Gen.Model.Element>.Empty), l), FSharpList<FSharpList<EA.Gen.Model.Element>>.Empty), paths);
      }
      // Any outgoing connector of type ControlFlow with an end element id is followed, whatever
      // its stereotype.
      EA.Gen.Model.Connector[] connectors = ArrayModule.Filter(ControlFlowConnectorFilter.Instance, SeqModule.ToArray(e.StartConnectors));
      // The lambda reads EndElementId.Value only for connectors that passed the HasValue check.
      // Ids missing from refMap are then dropped, because the refMap indexer throws
      // KeyNotFoundException for an absent key.
      int[] targetIds = ArrayModule.Filter(new RefMapContainsKey(refMap), Array.ConvertAll(connectors, c => c.EndElementId.Value));
      EA.Gen.Model.Element[] targets = Array.ConvertAll(targetIds, x => refMap[x]);
      // Each target is searched in connector order with e pushed onto the ancestor list, and the
      // path list is threaded through every search.
      return ArrayModule.Fold(new PathContinuation(refMap, e, l), paths, targets);
    }

    /// <summary>
    /// Returns the named metric from set, or creates a "Complexity" metric with that name and
    /// attaches it to e.Metrics. set is an immutable map and is not updated, so the same map still
    /// lacks the new entry afterwards.
    /// </summary>
    internal static EA.Gen.Model.ObjectMetric GetOrAddComplexityMetric(EA.Gen.Model.Element e, FSharpMap<string, EA.Gen.Model.ObjectMetric> set, string name) {
      var found = set.TryFind(name);
      EA.Gen.Model.ObjectMetric result;
      // TryFind yields a null option when the name is absent, so non-null means found.
      if (found != null) result = found.Value; else
      {
        var metric = new EA.Gen.Model.ObjectMetric();
        metric.Metric = name;
        metric.MetricType = "Complexity";
        e.Metrics.Add(metric);
        result = metric;
      }
      return result;
    }

    internal static FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> CreateMeasure(EA.Gen.Hub.Script.PathwiseComplexity @this, EA.Gen.Model.Element e) {
      return new PathwiseComplexityMeasure(e, @this);
    }

    /// <summary>
    /// Walks the whole sequence adding one per item; an empty sequence gives 0.
    /// </summary>
    internal static int CountItems<T>(IEnumerable<T> l) {
      return SeqModule.Fold(CountIncrementer<T>.Instance, 0, l);
    }

    /// <summary>
    /// A value equal to either bound is "Normal": with low 1 and high 3, the value 3 is "Normal"
    /// and 3.5 is "High". NaN is "Normal" because both comparisons are false.
    /// </summary>
    internal static string ClassifyValue(double low, double high, double v) {
      if (v > high) {
        return "High";
      }
      if (v < low) {
        return "Low";
      }
      return "Normal";
    }

    /// <summary>
    /// Folder over diagrams that puts each diagram's elements ahead of those already collected.
    /// Elements on several diagrams are kept once per diagram.
    /// </summary>
    [Serializable]
    internal sealed class AppendDiagramElements : OptimizedClosures.FSharpFunc<FSharpList<EA.Gen.Model.Element>, EA.Gen.Model.Diagram, FSharpList<EA.Gen.Model.Element>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal AppendDiagramElements() {
      }
      public override FSharpList<EA.Gen.Model.Element> Invoke(FSharpList<EA.Gen.Model.Element> a, EA.Gen.Model.Diagram y) {
        return Operators.op_Append(CollectDiagramElements(y), a);
      }
      internal static readonly AppendDiagramElements Instance = new AppendDiagramElements();
    }

    /// <summary>
    /// Pairs each element with its Id as an (id, element) tuple.
    /// </summary>
    [Serializable]
    internal sealed class ElementWithId : FSharpFunc<EA.Gen.Model.Element, Tuple<int, EA.Gen.Model.Element>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ElementWithId() {
      }
      public override Tuple<int, EA.Gen.Model.Element> Invoke(EA.Gen.Model.Element i) {
        return Tuple.Create(i.Id, i);
      }
      internal static readonly ElementWithId Instance = new ElementWithId();
    }

    /// <summary>
    /// Exact, case-sensitive match on the "StartEvent" stereotype; IntermediateEvent elements are
    /// not included.
    /// </summary>
    [Serializable]
    internal sealed class StartEventFilter : FSharpFunc<EA.Gen.Model.Element, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal StartEventFilter() {
      }
      public override bool Invoke(EA.Gen.Model.Element i) {
        return string.Equals(i.Stereotype, "StartEvent");
      }
      internal static readonly StartEventFilter Instance = new StartEventFilter();
    }

    /// <summary>
    /// Folder that begins a new FindPaths search at element v with an empty ancestor list,
    /// accumulating the paths of every start.
    /// </summary>
    [Serializable]
    internal sealed class PathExtender : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>> {
      public FSharpMap<int, EA.Gen.Model.Element> refMap;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal PathExtender(FSharpMap<int, EA.Gen.Model.Element> refMap) {
        this.refMap = refMap;
      }
      public override FSharpList<FSharpList<EA.Gen.Model.Element>> Invoke(FSharpList<FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v) {
        return FindPaths(this.refMap, v, FSharpList<EA.Gen.Model.Element>.Empty, a);
      }
    }

    /// <summary>
    /// Returns the F# list itself, typed as a sequence.
    /// </summary>
    [Serializable]
    internal sealed class ListToSequence : FSharpFunc<FSharpList<EA.Gen.Model.Element>, IEnumerable<EA.Gen.Model.Element>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ListToSequence() {
      }
      public override IEnumerable<EA.Gen.Model.Element> Invoke(FSharpList<EA.Gen.Model.Element> i) {
        return i;
      }
      internal static readonly ListToSequence Instance = new ListToSequence();
    }

    /// <summary>
    /// Drops null elements so that later reads of Id and Stereotype have an object to read.
    /// </summary>
    [Serializable]
    internal sealed class NonNullElementFilter : FSharpFunc<EA.Gen.Model.Element, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal NonNullElementFilter() {
      }
      public override bool Invoke(EA.Gen.Model.Element i) {
        return !Equals(i, null);
      }
      internal static readonly NonNullElementFilter Instance = new NonNullElementFilter();
    }

    /// <summary>
    /// Yields the element behind a diagram object, which can be null; that is why
    /// NonNullElementFilter runs after this map.
    /// </summary>
    [Serializable]
    internal sealed class DiagramObjectToElement : FSharpFunc<EA.Gen.Model.DiagramObject, EA.Gen.Model.Element> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal DiagramObjectToElement() {
      }
      public override EA.Gen.Model.Element Invoke(EA.Gen.Model.DiagramObject i) {
        return i.Element;
      }
      internal static readonly DiagramObjectToElement Instance = new DiagramObjectToElement();
    }

    /// <summary>
    /// One fold step of CountPathsThrough that holds the finished segments and the open segment,
    /// both newest first.
    /// </summary>
    [Serializable]
    internal sealed class ElementIdPathCollector : FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>> {
      public int TargetId;

      public FSharpList<FSharpList<int>> Paths;

      public FSharpList<int> CurrentPath;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal ElementIdPathCollector(int id, FSharpList<FSharpList<int>> paths, FSharpList<int> currentPath) {
        this.TargetId = id;
        this.Paths = paths;
        this.CurrentPath = currentPath;
      }
      public override Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> Invoke(EA.Gen.Model.Element y) {
        // The target id closes the open segment as [TargetId] @ CurrentPath, pushes it onto Paths
        // and restarts with an empty open segment.
        if (y.Id == this.TargetId) {
          return Tuple.Create(Operators.op_Append(FSharpList<FSharpList<int>>.Cons(Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath), FSharpList<FSharpList<int>>.Empty), this.Paths), FSharpList<int>.Empty);
        }
        // Any other id is pushed onto the open segment and the finished segments stay as they are.
        return Tuple.Create(this.Paths, Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath));
      }
    }

    /// <summary>
    /// Curried state-then-element folder for ListModule.Fold. It creates a new
    /// ElementIdPathCollector from the current (segments, open) state for every element.
    /// </summary>
    [Serializable]
    internal sealed class IdPathAccumulatorFactory : FSharpFunc<Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>, FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>> {
      public int TargetId;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal IdPathAccumulatorFactory(int id) {
        this.TargetId = id;
      }
      public override FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>> Invoke(Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupledArg) {
        var sets = tupledArg.Item1;
        var open = tupledArg.Item2;
        return new ElementIdPathCollector(this.TargetId, sets, open);
      }
    }

    /// <summary>
    /// Rejects only the StartEvent and EndEvent stereotypes. An element with a null stereotype is
    /// kept.
    /// </summary>
    [Serializable]
    internal sealed class NotStartOrEndFilter : FSharpFunc<EA.Gen.Model.Element, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal NotStartOrEndFilter() {
      }
      public override bool Invoke(EA.Gen.Model.Element i) {
        if (!string.Equals(i.Stereotype, "StartEvent")) {
          return !string.Equals(i.Stereotype, "EndEvent");
        }
        return false;
      }
      internal static readonly NotStartOrEndFilter Instance = new NotStartOrEndFilter();
    }

    /// <summary>
    /// Removes each segment's match with itself from its count, so distinct segments add nothing:
    /// counts 2,2,1 give 1+1+0 = 2.
    /// </summary>
    [Serializable]
    internal sealed class SumWithOffset : OptimizedClosures.FSharpFunc<int, int, int> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal SumWithOffset() {
      }
      public override int Invoke(int e, int y) {
        return e + y - 1;
      }
      internal static readonly SumWithOffset Instance = new SumWithOffset();
    }

    /// <summary>
    /// Counts lists that equal Path element by element and in the same order, using F# structural
    /// equality.
    /// </summary>
    [Serializable]
    internal sealed class MatchingPathCounter : OptimizedClosures.FSharpFunc<int, FSharpList<int>, int> {
      public FSharpList<int> Path;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal MatchingPathCounter(FSharpList<int> path) {
        this.Path = path;
      }
      public override int Invoke(int x, FSharpList<int> y) {
        if (this.Path.Equals(y, LanguagePrimitives.GenericEqualityComparer)) {
          return x + 1;
        }
        return x;
      }
    }

    /// <summary>
    /// Gives the number of entries of sets equal to i. This is at least 1 when i is one of them,
    /// and mapping it over all entries makes the check quadratic.
    /// </summary>
    [Serializable]
    internal sealed class PathSetCounter : FSharpFunc<FSharpList<int>, int> {
      public FSharpList<FSharpList<int>> sets;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal PathSetCounter(FSharpList<FSharpList<int>> sets) {
        this.sets = sets;
      }
      public override int Invoke(FSharpList<int> i) {
        return ListModule.Fold(new MatchingPathCounter(i), 0, this.sets);
      }
    }

    /// <summary>
    /// Compares Ids, so two distinct Element objects with the same Id count as the same node.
    /// </summary>
    [Serializable]
    internal sealed class SameIdFilter : FSharpFunc<EA.Gen.Model.Element, bool> {
      public EA.Gen.Model.Element Target;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal SameIdFilter(EA.Gen.Model.Element e) {
        this.Target = e;
      }
      public override bool Invoke(EA.Gen.Model.Element i) {
        return i.Id == this.Target.Id;
      }
    }

    /// <summary>
    /// Folder that continues the search into target v with Element pushed onto Path, so each child
    /// sees its full ancestor chain.
    /// </summary>
    [Serializable]
    internal sealed class PathContinuation : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>> {
      public FSharpMap<int, EA.Gen.Model.Element> refMap;

      public EA.Gen.Model.Element Element;

      public FSharpList<EA.Gen.Model.Element> Path;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal PathContinuation(FSharpMap<int, EA.Gen.Model.Element> refMap, EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l) {
        this.refMap = refMap;
        this.Element = e;
        this.Path = l;
      }
      public override FSharpList<FSharpList<EA.Gen.Model.Element>> Invoke(FSharpList<FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v) {
        return FindPaths(this.refMap, v, Operators.op_Append(FSharpList<EA.Gen.Model.Element>.Cons(this.Element, FSharpList<EA.Gen.Model.Element>.Empty), this.Path), a);
      }
    }

    /// <summary>
    /// Guards the refMap indexer by keeping only ids that are keys of the map.
    /// </summary>
    [Serializable]
    internal sealed class RefMapContainsKey : FSharpFunc<int, bool> {
      public FSharpMap<int, EA.Gen.Model.Element> refMap;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal RefMapContainsKey(FSharpMap<int, EA.Gen.Model.Element> refMap) {
        this.refMap = refMap;
      }
      public override bool Invoke(int c) {
        return this.refMap.ContainsKey(c);
      }
    }

    /// <summary>
    /// Accepts a connector whose type is exactly "ControlFlow" and whose end element id is set; the
    /// stereotype is not checked.
    /// </summary>
    [Serializable]
    internal sealed class ControlFlowConnectorFilter : FSharpFunc<EA.Gen.Model.Connector, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ControlFlowConnectorFilter() {
      }
      public override bool Invoke(EA.Gen.Model.Connector c) {
        if (string.Equals(c.ConnectorType, "ControlFlow")) {
          return c.EndElementId.HasValue;
        }
        return false;
      }
      internal static readonly ControlFlowConnectorFilter Instance = new ControlFlowConnectorFilter();
    }

    /// <summary>
    /// Turns one metric into a single-item QuerySource for use as a query expression source.
    /// </summary>
    [Serializable]
    internal sealed class SingletonMetricQuery : FSharpFunc<EA.Gen.Model.ObjectMetric, QuerySource<EA.Gen.Model.ObjectMetric, object>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal SingletonMetricQuery() {
      }
      public override QuerySource<EA.Gen.Model.ObjectMetric, object> Invoke(EA.Gen.Model.ObjectMetric r) {
        return new QuerySource<EA.Gen.Model.ObjectMetric, object>(SeqModule.Singleton(r));
      }
      internal static readonly SingletonMetricQuery Instance = new SingletonMetricQuery();
    }

    /// <summary>
    /// Keeps metrics whose MetricType is exactly "Complexity", the type GetOrAddComplexityMetric
    /// gives new metrics.
    /// </summary>
    [Serializable]
    internal sealed class ComplexityMetricFilter : FSharpFunc<EA.Gen.Model.ObjectMetric, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ComplexityMetricFilter() {
      }
      public override bool Invoke(EA.Gen.Model.ObjectMetric r) {
        return string.Equals(r.MetricType, "Complexity");
      }
      internal static readonly ComplexityMetricFilter Instance = new ComplexityMetricFilter();
    }

    /// <summary>
    /// Produces (name, metric) pairs keyed by the Metric field, the name GetOrAddComplexityMetric
    /// searches by.
    /// </summary>
    [Serializable]
    internal sealed class MetricByNameSelector : FSharpFunc<EA.Gen.Model.ObjectMetric, Tuple<string, EA.Gen.Model.ObjectMetric>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal MetricByNameSelector() {
      }
      public override Tuple<string, EA.Gen.Model.ObjectMetric> Invoke(EA.Gen.Model.ObjectMetric r) {
        return Tuple.Create(r.Metric, r);
      }
      internal static readonly MetricByNameSelector Instance = new MetricByNameSelector();
    }

    [Serializable]
    internal sealed class IssueCreator : FSharpFunc<Tuple<int, EA.Gen.Model.ObjectProblem>, Unit> {
      public EA.Gen.Hub.Script.PathwiseComplexity @this;

      public EA.Gen.Model.Sparx Repository;

      public override Unit Invoke(Tuple<int, EA.Gen.Model.ObjectProblem> tupledArg) {
        var id = tupledArg.Item1;
        var issue = tupledArg.Item2;
        if (Equals(issue, null)) {
          this.@this.createIssue(id, this.Repository);
          return null;
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Any-digit folder: once true it stays true. A fold seeded with false over "x7" returns true,
    /// and over "" returns false.
    /// </summary>
    [Serializable]
    internal sealed class DigitPresenceAccumulator : OptimizedClosures.FSharpFunc<bool, char, bool> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal DigitPresenceAccumulator() {
      }
      public override bool Invoke(bool a, char y) {
        return (a || char.IsDigit(y));
      }
      internal static readonly DigitPresenceAccumulator Instance = new DigitPresenceAccumulator();
    }

    /// <summary>
    /// Passes a Diagram array straight to a measure that takes IEnumerable&lt;Diagram&gt;.
    /// </summary>
    [Serializable]
    internal sealed class DiagramArrayAdapter : FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>> {
      public FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> Inner;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal DiagramArrayAdapter(FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> inner) {
        this.Inner = inner;
      }

      public override Tuple<int, int, int> Invoke(EA.Gen.Model.Diagram[] diagrams) {
        return this.Inner.Invoke(diagrams);
      }
    }

    [Serializable]
    internal sealed class PathwiseMeasureFactory : FSharpFunc<EA.Gen.Model.Element, FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>>> {
      public EA.Gen.Hub.Script.PathwiseComplexity @this;

      public override FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>> Invoke(EA.Gen.Model.Element element) {
        FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> measure = CreateMeasure(this.@this, element);
        return new DiagramArrayAdapter(measure);
      }
    }

    /// <summary>
    /// Adds one per path, ignoring its contents.
    /// </summary>
    [Serializable]
    internal sealed class IncrementCounter : OptimizedClosures.FSharpFunc<int, IEnumerable<EA.Gen.Model.Element>, int> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal IncrementCounter() {
      }
      public override int Invoke(int a, IEnumerable<EA.Gen.Model.Element> y) {
        return a + 1;
      }
      internal static readonly IncrementCounter Instance = new IncrementCounter();
    }

    /// <summary>
    /// Advances the (longest, total) pair by one path length. Lengths 4, 1 and 6 from (0,0) give
    /// (4,4), (4,5) and then (6,11).
    /// </summary>
    [Serializable]
    internal sealed class MaxAndSumAccumulator : FSharpFunc<int, Tuple<int, int>> {
      public int Max;

      public int Total;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal MaxAndSumAccumulator(int max, int total) {
        this.Max = max;
        this.Total = total;
      }
      public override Tuple<int, int> Invoke(int y) {
        int max = (y > this.Max) ? y : this.Max;
        return Tuple.Create(max, this.Total + y);
      }
    }

    /// <summary>
    /// Curries the (max, total) fold state into a MaxAndSumAccumulator for the next length, as
    /// SeqModule.Fold requires.
    /// </summary>
    [Serializable]
    internal sealed class TupleToMaxSumCurry : FSharpFunc<Tuple<int, int>, FSharpFunc<int, Tuple<int, int>>> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal TupleToMaxSumCurry() {
      }
      public override FSharpFunc<int, Tuple<int, int>> Invoke(Tuple<int, int> tupledArg) {
        var max = tupledArg.Item1;
        var total = tupledArg.Item2;
        return new MaxAndSumAccumulator(max, total);
      }
      internal static readonly TupleToMaxSumCurry Instance = new TupleToMaxSumCurry();
    }

    /// <summary>
    /// Length of one path, counted by walking it.
    /// </summary>
    [Serializable]
    internal sealed class ElementCountSelector : FSharpFunc<IEnumerable<EA.Gen.Model.Element>, int> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal ElementCountSelector() {
      }
      public override int Invoke(IEnumerable<EA.Gen.Model.Element> i) {
        return CountItems(i);
      }
      internal static readonly ElementCountSelector Instance = new ElementCountSelector();
    }

    [Serializable]
    internal sealed partial class PathwiseComplexityMeasure : FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> {
      public EA.Gen.Model.Element Element;

      public EA.Gen.Hub.Script.PathwiseComplexity @this;

      internal PathwiseComplexityMeasure(EA.Gen.Model.Element start, EA.Gen.Hub.Script.PathwiseComplexity @this) {
        this.Element = start;
        this.@this = @this;
      }

      /// <summary>
      /// Returns (number of paths, longest path length, sum of path lengths) for the paths
      /// findPaths gives from Element over d, or (0,0,0) when there are none.
      /// </summary>
      public override Tuple<int, int, int> Invoke(IEnumerable<EA.Gen.Model.Diagram> d) {
        IEnumerable<IEnumerable<EA.Gen.Model.Element>> paths = this.@this.findPaths(this.Element, d);
        // The count and the max/total fold each enumerate paths separately.
        int count = SeqModule.Fold(IncrementCounter.Instance, 0, paths);
        Tuple<int, int> maxAndTotal = SeqModule.Fold(TupleToMaxSumCurry.Instance, Tuple.Create(0, 0), SeqModule.Map(ElementCountSelector.Instance, paths));
        return Tuple.Create(count, maxAndTotal.Item1, maxAndTotal.Item2);
      }
    }

    /// <summary>
    /// Counting folder that ignores the item; each closed generic type has its own Instance.
    /// </summary>
    [Serializable]
    internal sealed class CountIncrementer<T> : OptimizedClosures.FSharpFunc<int, T, int> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal CountIncrementer() {
      }
      public override int Invoke(int b, T y) {
        return b + 1;
      }
      internal static readonly CountIncrementer<T> Instance = new CountIncrementer<T>();
    }

    /// <summary>
    /// Calls measure for each element with Repository. Both fields need assigning before the first
    /// call.
    /// </summary>
    [Serializable]
    internal sealed class MeasureElementAction : FSharpFunc<EA.Gen.Model.Element, Unit> {
      public EA.Gen.Hub.Script.PathwiseComplexity @this;

      public EA.Gen.Model.Sparx Repository;

      public override Unit Invoke(EA.Gen.Model.Element i) {
        this.@this.measure(i, this.Repository);
        return null;
      }
    }

    /// <summary>
    /// Adds the value of each (id, value) pair, ignoring the id.
    /// </summary>
    [Serializable]
    internal sealed class SumWeightedTuple : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double> {
      [System.Diagnostics.DebuggerNonUserCode()]
      internal SumWeightedTuple() {
      }
      public override double Invoke(double a, Tuple<int, double> tupledArg) {
        var value = tupledArg.Item2;
        return a + value;
      }
      internal static readonly SumWeightedTuple Instance = new SumWeightedTuple();
    }

    /// <summary>
    /// Accumulates squared deviations from Average without dividing: with Average 5, values 3 and 8
    /// add 4 + 9 = 13.
    /// </summary>
    [Serializable]
    internal sealed class VarianceAccumulator : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double> {
      public double Average;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal VarianceAccumulator(double avg) {
        this.Average = avg;
      }
      public override double Invoke(double a, Tuple<int, double> tupledArg) {
        var value = tupledArg.Item2;
        return a + Math.Pow(value - this.Average, 2d);
      }
    }

    /// <summary>
    /// Keeps pairs whose id is a key of curTag; TagAbsenceFilter over the same map keeps the
    /// remaining pairs.
    /// </summary>
    [Serializable]
    internal sealed class TagPresenceFilter : FSharpFunc<Tuple<int, double>, bool> {
      public FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TagPresenceFilter(FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag) {
        this.curTag = curTag;
      }
      public override bool Invoke(Tuple<int, double> tupledArg) {
        var id = tupledArg.Item1;
        return this.curTag.ContainsKey(id);
      }
    }

    /// <summary>
    /// Keeps pairs whose id is not a key of curTag, the complement of TagPresenceFilter.
    /// </summary>
    [Serializable]
    internal sealed class TagAbsenceFilter : FSharpFunc<Tuple<int, double>, bool> {
      public FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag;

      [System.Diagnostics.DebuggerNonUserCode()]
      internal TagAbsenceFilter(FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag) {
        this.curTag = curTag;
      }
      public override bool Invoke(Tuple<int, double> tupledArg) {
        var id = tupledArg.Item1;
        return !this.curTag.ContainsKey(id);
      }
    }
  }
}
