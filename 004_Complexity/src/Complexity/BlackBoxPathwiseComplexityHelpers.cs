/*
 * Helper functions and closures that measure routes through process diagrams built from StartEvent
 * and EndEvent elements joined by sequence-flow connectors. FindPaths walks outgoing
 * ControlFlow/SequenceFlow connectors depth first. It uses an int-keyed element map, carries the
 * ancestors of the current element newest first, and records a route each time an EndEvent is
 * reached. CountCycles inspects that ancestor list to cut a branch once a loop segment would be
 * walked twice. MeasureElementPaths reduces the routes from one start element to their count,
 * longest length and total length. The remaining closures sum values and squared deviations,
 * classify values against thresholds, filter metrics and ids, and call back into the script
 * instance for measuring and issue creation.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using EA.Gen.Model;

namespace Complexity
{
    internal static partial class BlackBoxPathwiseComplexityHelpers
    {
        /// <summary>
        /// Maps each diagram object to its Element and drops the null ones, so the list holds only
        /// objects that carry a model element.
        /// </summary>
        internal static FSharpList<Element> GetDiagramElements(Diagram d)
        {
            return SeqModule.ToList(SeqModule.Filter(IsNotNullElement.Instance, SeqModule.Map(SelectElement.Instance, d.Elements)));
        }
        /// <summary>
        /// Counts how often a segment of the ancestor list l repeats, where each segment starts at
        /// an occurrence of e. l is newest first, and StartEvent and EndEvent elements are skipped.
        /// Ids met since the last e build an open list, and each time e's id is met, [e.Id]
        /// followed by that list closes a segment. Each segment then scores its number of equal
        /// copies minus one, so the result is 0 when all segments are distinct.
        /// </summary>
        internal static int CountCycles(Element e, FSharpList<Element> l)
        {
            FSharpList<Element> empty = FSharpList<Element>.Empty;
            // An empty ancestor list, as for the first element of a route, has no segment to
            // repeat. A list holding only start or end events also ends with the single seed
            // segment and so scores 0.
            if (l.Equals(empty, LanguagePrimitives.GenericEqualityComparer))
            {
                return 0;
            }
            int id = e.Id;
            // The seed segment [e.Id] stands for e itself. Closed segments are put in front of it
            // during the fold, so it ends up last in folded.Item1.
            FSharpList<FSharpList<int>> seed = FSharpList<FSharpList<int>>.Cons(FSharpList<int>.Cons(id, FSharpList<int>.Empty), FSharpList<FSharpList<int>>.Empty);
            FSharpList<int> open = FSharpList<int>.Empty;
            Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> state = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(seed, open);
            Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> folded = ListModule.Fold(new CreatePathState(id), state, ListModule.Filter(IsNotStartOrEnd.Instance, l));
            // Reversing brings the seed to the head, where the ids still open after the fold can
            // be joined to it.
            FSharpList<FSharpList<int>> reversed = ListModule.Reverse(folded.Item1);
            // Ids collected after the last occurrence of e are still only in folded.Item2. They are
            // added to the oldest segment so that no ancestor is left out of the comparison.
            FSharpList<FSharpList<int>> segments = Operators.op_Append(ListModule.Tail(reversed), FSharpList<FSharpList<int>>.Cons(Operators.op_Append(ListModule.Head(reversed), folded.Item2), FSharpList<FSharpList<int>>.Empty));
            // Example with e id 5 and l ids [7, 5, 7, 5, 3]: the fold closes [5, 7] twice and
            // leaves 3 open, giving segments [5, 7], [5, 7], [5, 3]. Their copy counts are 2, 2,
            // 1, and SumMinusOne gives 1 + 1 + 0 = 2.
            return ListModule.Fold(SumMinusOne.Instance, 0, ListModule.Map(new CountSetsContaining(segments), segments));
        }
        /// <summary>
        /// Depth-first search from e, with l holding e's ancestors newest first and paths the
        /// routes found so far. The returned list is paths with every route found below e put in
        /// front of it.
        /// </summary>
        internal static FSharpList<FSharpList<Element>> FindPaths(FSharpMap<int, Element> refMap, Element e, FSharpList<Element> l, FSharpList<FSharpList<Element>> paths)
        {
            int matches = ListModule.Filter(new HasSameId(e), l).Length;
            // A loop is walked around once before it is cut. With a start event S and S, A, B, A
            // already on the route, reaching B again gives the segments [B, A] twice, and the
            // branch ends there without adding a route.
            if (matches >= 1 && CountCycles(e, l) > 0)
            {
                return paths;
            }
            // The route is e followed by its ancestors, so it runs from the EndEvent back to the
            // first element: S, A, End is stored as [End, A, S]. The search stops at an EndEvent
            // even if it has outgoing flows.
            if (string.Equals(e.Stereotype, "EndEvent"))
            {
                return Operators.op_Append(FSharpList<FSharpList<Element>>.Cons(Operators.op_Append(FSharpList<Element>.Cons(e, FSharpList<Element>.Empty), l), FSharpList<FSharpList<Element>>.Empty), paths);
            }
            else
            {
                // Only outgoing connectors that pass IsSequenceFlow are followed, and that filter
                // guarantees EndElementId has a value for the loop below.
                Connector[] connectors = ArrayModule.Filter(IsSequenceFlow.Instance, SeqModule.ToArray(e.StartConnectors));
                if (connectors == null)
                {
                    throw new ArgumentNullException("array");
                }
                int[] targetIds = new int[connectors.Length];
                for (int n = 0; n < targetIds.Length; n = n + 1)
                {
                    targetIds[n] = connectors[n].EndElementId.Value;
                }
                // Target ids missing from refMap are dropped, so flows into elements outside the
                // map are not followed and the indexer lookup below finds every id.
                int[] knownIds = ArrayModule.Filter(new ContainsElementId(refMap), targetIds);
                if (knownIds == null)
                {
                    throw new ArgumentNullException("array");
                }
                Element[] targets = new Element[knownIds.Length];
                for (int n = 0; n < targets.Length; n = n + 1)
                {
                    targets[n] = refMap[knownIds[n]];
                }
                // Each successor is explored with e added to the front of the ancestor list. The
                // routes found so far are threaded through the fold. An element with no followable
                // successors adds no route, so a dead end that is not an EndEvent contributes
                // nothing.
                return ArrayModule.Fold(new PathExpander(refMap, e, l), paths, targets);
            }
        }
        /// <summary>
        /// Returns the metric stored under name in set, or else creates a Complexity metric with
        /// that name and attaches it to e through e.Metrics. set is an immutable F# map and does
        /// not receive the new metric.
        /// </summary>
        internal static ObjectMetric GetOrAddComplexityMetric(Element e, FSharpMap<string, ObjectMetric> set, string name)
        {
            FSharpOption<ObjectMetric> found = set.TryFind(name);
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
        /// Captures the script instance and the start element; the resulting function measures e's
        /// routes over whatever diagram sequence it is given.
        /// </summary>
        internal static FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> BuildElementMeasure(EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this, Element e)
        {
            return new MeasureElementPaths(e, @this);
        }
        /// <summary>
        /// Counts the items of any sequence by folding CountEach over it; an empty sequence gives
        /// 0.
        /// </summary>
        internal static int CountItems<T>(IEnumerable<T> l)
        {
            return SeqModule.Fold(CountEach<T>.Instance, 0, l);
        }
        /// <summary>
        /// The high test comes first and both bounds count as Normal: with low 2 and high 5, a
        /// value of 5 gives Normal, 5.5 gives High and 1.5 gives Low. If low exceeds high, a value
        /// above high still reads High.
        /// </summary>
        internal static string ClassifyValue(double low, double high, double v)
        {
            if (v > high)
            {
                return "High";
            }
            else
            {
                if (v < low)
                {
                    return "Low";
                }
                return "Normal";
            }
        }
        /// <summary>
        /// Fold step that puts a diagram's non-null elements in front of those gathered so far, so
        /// folding diagrams D1 then D2 lists D2's elements first.
        /// </summary>
        [Serializable]
        internal sealed class AppendDiagramElements : OptimizedClosures.FSharpFunc<FSharpList<Element>, Diagram, FSharpList<Element>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AppendDiagramElements()
            {
            }
            public override FSharpList<Element> Invoke(FSharpList<Element> a, Diagram y)
            {
                return Operators.op_Append(GetDiagramElements(y), a);
            }
            internal static readonly AppendDiagramElements Instance = new AppendDiagramElements();
        }

        /// <summary>
        /// Pairs an element with its Id, the key shape of the int-keyed element map that FindPaths
        /// takes.
        /// </summary>
        [Serializable]
        internal sealed class ToIdElementPair : FSharpFunc<Element, Tuple<int, Element>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal ToIdElementPair()
            {
            }
            public override Tuple<int, Element> Invoke(Element i)
            {
                return new Tuple<int, Element>(i.Id, i);
            }
            internal static readonly ToIdElementPair Instance = new ToIdElementPair();
        }

        /// <summary>
        /// Matches only the exact, case-sensitive stereotype text StartEvent.
        /// </summary>
        [Serializable]
        internal sealed class IsStartEvent : FSharpFunc<Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IsStartEvent()
            {
            }
            public override bool Invoke(Element i)
            {
                return string.Equals(i.Stereotype, "StartEvent");
            }
            internal static readonly IsStartEvent Instance = new IsStartEvent();
        }

        /// <summary>
        /// Fold step that starts a fresh search at each element v with no ancestors, adding its
        /// routes to those found from earlier start elements. With an empty ancestor list, the
        /// cycle test cannot end the search at v itself.
        /// </summary>
        [Serializable]
        internal sealed class PathFinder : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<Element>>, Element, FSharpList<FSharpList<Element>>>
        {
            public FSharpMap<int, Element> refMap;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal PathFinder(FSharpMap<int, Element> refMap)
            {
                this.refMap = refMap;
            }
            public override FSharpList<FSharpList<Element>> Invoke(FSharpList<FSharpList<Element>> a, Element v)
            {
                return FindPaths(this.refMap, v, FSharpList<Element>.Empty, a);
            }
        }

        /// <summary>
        /// Returns the same list object typed as a sequence, since FSharpList implements
        /// IEnumerable; nothing is copied.
        /// </summary>
        [Serializable]
        internal sealed class ElementsAsEnumerable : FSharpFunc<FSharpList<Element>, IEnumerable<Element>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal ElementsAsEnumerable()
            {
            }
            public override IEnumerable<Element> Invoke(FSharpList<Element> i)
            {
                return i;
            }
            internal static readonly ElementsAsEnumerable Instance = new ElementsAsEnumerable();
        }

        /// <summary>
        /// Rejects null elements, using F# generic equality against null.
        /// </summary>
        [Serializable]
        internal sealed class IsNotNullElement : FSharpFunc<Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IsNotNullElement()
            {
            }
            public override bool Invoke(Element i)
            {
                return !LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(i, null);
            }
            internal static readonly IsNotNullElement Instance = new IsNotNullElement();
        }

        /// <summary>
        /// Reads the Element of a diagram object. It may be null, and IsNotNullElement removes
        /// those in GetDiagramElements.
        /// </summary>
        [Serializable]
        internal sealed class SelectElement : FSharpFunc<DiagramObject, Element>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal SelectElement()
            {
            }
            public override Element Invoke(DiagramObject i)
            {
                return i.Element;
            }
            internal static readonly SelectElement Instance = new SelectElement();
        }

        /// <summary>
        /// Second half of the curried CountCycles fold step: holding the state handed over by
        /// CreatePathState, it takes the next ancestor and returns the new state.
        /// </summary>
        [Serializable]
        internal sealed class ExtendPath : FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>
        {
            /// <summary>
            /// Id of the element whose repeated segments are counted.
            /// </summary>
            public int id;
            /// <summary>
            /// Closed segments, newest first; each one starts with id.
            /// </summary>
            public FSharpList<FSharpList<int>> Sets;
            /// <summary>
            /// Ids met since the last occurrence of id, kept in the reverse of their order in the
            /// ancestor list.
            /// </summary>
            public FSharpList<int> Visited;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal ExtendPath(int id, FSharpList<FSharpList<int>> h, FSharpList<int> w)
            {
                this.id = id;
                this.Sets = h;
                this.Visited = w;
            }
            public override Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> Invoke(Element y)
            {
                // Meeting id closes a segment: [id] followed by the open ids goes in front of
                // Sets, and the open list starts again empty.
                if (y.Id == this.id)
                {
                    return new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(Operators.op_Append(FSharpList<FSharpList<int>>.Cons(Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.Visited), FSharpList<FSharpList<int>>.Empty), this.Sets), FSharpList<int>.Empty);
                }
                else
                {
                    // Any other id is put in front of the open list.
                    return new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(this.Sets, Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.Visited));
                }
            }
        }

        /// <summary>
        /// Curried folder for ListModule.Fold in CountCycles. It unpacks the (segments, open ids)
        /// state and hands it to an ExtendPath for the next element.
        /// </summary>
        [Serializable]
        internal sealed class CreatePathState : FSharpFunc<Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>, FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>>
        {
            public int id;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal CreatePathState(int id)
            {
                this.id = id;
            }
            public override FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>> Invoke(Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupledArg)
            {
                FSharpList<FSharpList<int>> segments = tupledArg.Item1;
                FSharpList<int> open = tupledArg.Item2;
                return new ExtendPath(this.id, segments, open);
            }
        }

        /// <summary>
        /// False for StartEvent and EndEvent stereotypes and true otherwise, so CountCycles never
        /// lets those elements into a segment.
        /// </summary>
        [Serializable]
        internal sealed class IsNotStartOrEnd : FSharpFunc<Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IsNotStartOrEnd()
            {
            }
            public override bool Invoke(Element i)
            {
                if (!string.Equals(i.Stereotype, "StartEvent"))
                {
                    return !string.Equals(i.Stereotype, "EndEvent");
                }
                return false;
            }
            internal static readonly IsNotStartOrEnd Instance = new IsNotStartOrEnd();
        }

        /// <summary>
        /// Fold step that sums each copy count minus one. A segment with no equal twin adds 0, and
        /// each member of a pair of equal segments adds 1, so the pair adds 2 together.
        /// </summary>
        [Serializable]
        internal sealed class SumMinusOne : OptimizedClosures.FSharpFunc<int, int, int>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal SumMinusOne()
            {
            }
            public override int Invoke(int e, int y)
            {
                return e + y - 1;
            }
            internal static readonly SumMinusOne Instance = new SumMinusOne();
        }
        /// <summary>
        /// Fold step that adds one for each list equal to Path under structural F# equality, so [5,
        /// 7] matches another [5, 7] but not [7, 5].
        /// </summary>
        [Serializable]
        internal sealed class CountMatchingPath : OptimizedClosures.FSharpFunc<int, FSharpList<int>, int>
        {
            public FSharpList<int> Path;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal CountMatchingPath(FSharpList<int> i)
            {
                this.Path = i;
            }

            public override int Invoke(int x, FSharpList<int> y)
            {
                if (this.Path.Equals(y, LanguagePrimitives.GenericEqualityComparer))
                {
                    return x + 1;
                }
                return x;
            }
        }
        /// <summary>
        /// Maps a segment to how many entries of sets equal it; when the segment is taken from sets
        /// itself, the result is at least 1.
        /// </summary>
        [Serializable]
        internal sealed class CountSetsContaining : FSharpFunc<FSharpList<int>, int>
        {
            public FSharpList<FSharpList<int>> sets;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal CountSetsContaining(FSharpList<FSharpList<int>> sets)
            {
                this.sets = sets;
            }
            public override int Invoke(FSharpList<int> i)
            {
                return ListModule.Fold(new CountMatchingPath(i), 0, this.sets);
            }
        }

        /// <summary>
        /// Compares by Id rather than by reference, so separate Element objects for the same model
        /// element match.
        /// </summary>
        [Serializable]
        internal sealed class HasSameId : FSharpFunc<Element, bool>
        {
            public Element Target;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal HasSameId(Element e)
            {
                this.Target = e;
            }
            public override bool Invoke(Element i)
            {
                return i.Id == this.Target.Id;
            }
        }
        /// <summary>
        /// Fold step of FindPaths for one successor v. The search continues at v with Element put
        /// in front of Parents, keeping the ancestor list newest first, and the routes are threaded
        /// through a.
        /// </summary>
        [Serializable]
        internal sealed class PathExpander : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<Element>>, Element, FSharpList<FSharpList<Element>>>
        {
            public FSharpMap<int, Element> refMap;
            public Element Element;
            public FSharpList<Element> Parents;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal PathExpander(FSharpMap<int, Element> refMap, Element e, FSharpList<Element> l)
            {
                this.refMap = refMap;
                this.Element = e;
                this.Parents = l;
            }
            public override FSharpList<FSharpList<Element>> Invoke(FSharpList<FSharpList<Element>> a, Element v)
            {
                return FindPaths(this.refMap, v, Operators.op_Append(FSharpList<Element>.Cons(this.Element, FSharpList<Element>.Empty), this.Parents), a);
            }
        }
        /// <summary>
        /// Filter that keeps only element ids present in refMap.
        /// </summary>
        [Serializable]
        internal sealed class ContainsElementId : FSharpFunc<int, bool>
        {
            public FSharpMap<int, Element> refMap;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal ContainsElementId(FSharpMap<int, Element> refMap)
            {
                this.refMap = refMap;
            }
            public override bool Invoke(int c)
            {
                return this.refMap.ContainsKey(c);
            }
        }
        /// <summary>
        /// Accepts a connector only if its type is ControlFlow and its stereotype is SequenceFlow,
        /// both compared as exact text.
        /// </summary>
        [Serializable]
        internal sealed class IsSequenceFlow : FSharpFunc<Connector, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IsSequenceFlow()
            {
            }

            public override bool Invoke(Connector c)
            {
                if (string.Equals(c.ConnectorType, "ControlFlow") && string.Equals(c.Stereotype, "SequenceFlow"))
                {
                    // Connectors without an end element id are rejected here, so FindPaths can
                    // read EndElementId.Value on every connector it keeps.
                    return c.EndElementId.HasValue;
                }
                return false;
            }
            internal static readonly IsSequenceFlow Instance = new IsSequenceFlow();
        }
        /// <summary>
        /// Wraps one metric in a single-item QuerySource, the sequence type that F# query
        /// expressions work on.
        /// </summary>
        [Serializable]
        internal sealed class WrapMetricAsQuery : FSharpFunc<ObjectMetric, Microsoft.FSharp.Linq.QuerySource<ObjectMetric, object>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal WrapMetricAsQuery()
            {
            }

            public override Microsoft.FSharp.Linq.QuerySource<ObjectMetric, object> Invoke(ObjectMetric r)
            {
                return new Microsoft.FSharp.Linq.QuerySource<ObjectMetric, object>(SeqModule.Singleton(r));
            }
            internal static readonly WrapMetricAsQuery Instance = new WrapMetricAsQuery();
        }
        /// <summary>
        /// Selects metrics whose MetricType is exactly Complexity, the type that
        /// GetOrAddComplexityMetric gives to new metrics.
        /// </summary>
        [Serializable]
        internal sealed class IsComplexityMetric : FSharpFunc<ObjectMetric, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IsComplexityMetric()
            {
            }

            public override bool Invoke(ObjectMetric r)
            {
                return string.Equals(r.MetricType, "Complexity");
            }
            internal static readonly IsComplexityMetric Instance = new IsComplexityMetric();
        }
        /// <summary>
        /// Keys a metric by its Metric name, matching the string keys that GetOrAddComplexityMetric
        /// looks up.
        /// </summary>
        [Serializable]
        internal sealed class MetricByName : FSharpFunc<ObjectMetric, Tuple<string, ObjectMetric>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MetricByName()
            {
            }

            public override Tuple<string, ObjectMetric> Invoke(ObjectMetric r)
            {
                return new Tuple<string, ObjectMetric>(r.Metric, r);
            }
            internal static readonly MetricByName Instance = new MetricByName();
        }
        /// <summary>
        /// Action over (element id, problem) pairs that calls createIssue with the stored db, only
        /// for pairs whose problem is null; pairs with a problem are left alone.
        /// </summary>
        [Serializable]
        internal sealed class CreateIssueForProblem : FSharpFunc<Tuple<int, ObjectProblem>, Unit>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public Sparx db;
            public override Unit Invoke(Tuple<int, ObjectProblem> tupledArg)
            {
                int elementId = tupledArg.Item1;
                ObjectProblem problem = tupledArg.Item2;
                // Both branches return null, which is how F# represents unit.
                if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(problem, null))
                {
                    this.@this.createIssue(elementId, this.db);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Fold step over characters that becomes true at the first digit and then stays true, so
        /// it reports whether any character is a digit. For "ab1c" the state runs false, false,
        /// true, true.
        /// </summary>
        [Serializable]
        internal sealed class AccumulateDigit : OptimizedClosures.FSharpFunc<bool, char, bool>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal AccumulateDigit()
            {
            }
            public override bool Invoke(bool a, char y)
            {
                if (a)
                {
                    return a;
                }
                return char.IsDigit(y);
            }
            internal static readonly AccumulateDigit Instance = new AccumulateDigit();
        }

        /// <summary>
        /// Adapts a function over diagram sequences so that it takes an array; the array is passed
        /// on as the sequence without copying.
        /// </summary>
        [Serializable]
        internal sealed class MeasureDiagramArray : FSharpFunc<Diagram[], Tuple<int, int, int>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> Inner;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal MeasureDiagramArray(FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> clo1)
            {
                this.Inner = clo1;
            }

            public override Tuple<int, int, int> Invoke(Diagram[] arg10)
            {
                return this.Inner.Invoke(arg10);
            }
        }

        /// <summary>
        /// Curried entry that builds the path measure for one element and returns it in
        /// array-taking form.
        /// </summary>
        [Serializable]
        internal sealed class MeasureElement : FSharpFunc<Element, FSharpFunc<Diagram[], Tuple<int, int, int>>>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public override FSharpFunc<Diagram[], Tuple<int, int, int>> Invoke(Element arg00)
            {
                FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> measure = BuildElementMeasure(this.@this, arg00);
                return new MeasureDiagramArray(measure);
            }
        }

        /// <summary>
        /// Fold step that counts routes, ignoring their contents.
        /// </summary>
        [Serializable]
        internal sealed class IncrementCount : OptimizedClosures.FSharpFunc<int, IEnumerable<Element>, int>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal IncrementCount()
            {
            }

            public override int Invoke(int a, IEnumerable<Element> y)
            {
                return a + 1;
            }
            internal static readonly IncrementCount Instance = new IncrementCount();
        }

        /// <summary>
        /// Fold step that holds the longest route length seen so far and the running total of
        /// lengths.
        /// </summary>
        [Serializable]
        internal sealed class RunningMaxSum : FSharpFunc<int, Tuple<int, int>>
        {
            public int Max;
            public int Total;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RunningMaxSum(int max, int total)
            {
                this.Max = max;
                this.Total = total;
            }
            /// <summary>
            /// Example: lengths 3, 5, 2 folded from (0, 0) give (3, 3), (5, 8), (5, 10). Because
            /// Max starts at 0, a start element with no routes yields 0 for both.
            /// </summary>
            public override Tuple<int, int> Invoke(int length)
            {
                int max;
                if (length > this.Max)
                {
                    max = length;
                }
                else
                {
                    max = this.Max;
                }
                return new Tuple<int, int>(max, this.Total + length);
            }
        }

        /// <summary>
        /// Curried folder that unpacks the (max, total) state into a RunningMaxSum for the next
        /// length.
        /// </summary>
        [Serializable]
        internal sealed class RunningMaxSumFactory : FSharpFunc<Tuple<int, int>, FSharpFunc<int, Tuple<int, int>>>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal RunningMaxSumFactory()
            {
            }

            public override FSharpFunc<int, Tuple<int, int>> Invoke(Tuple<int, int> tupledArg)
            {
                int max = tupledArg.Item1;
                int total = tupledArg.Item2;
                return new RunningMaxSum(max, total);
            }
            internal static readonly RunningMaxSumFactory Instance = new RunningMaxSumFactory();
        }

        /// <summary>
        /// A route's length is its number of elements, counting both the start and the EndEvent.
        /// </summary>
        [Serializable]
        internal sealed class CountElements : FSharpFunc<IEnumerable<Element>, int>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal CountElements()
            {
            }

            public override int Invoke(IEnumerable<Element> i)
            {
                return CountItems(i);
            }
            internal static readonly CountElements Instance = new CountElements();
        }
        [Serializable]
        internal sealed partial class MeasureElementPaths : FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>>
        {
            /// <summary>
            /// Element from which findPaths starts the search.
            /// </summary>
            public Element Start;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;

            internal MeasureElementPaths(Element start, EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this)
            {
                this.Start = start;
                this.@this = @this;
            }
            /// <summary>
            /// Returns (number of routes, longest route length, sum of route lengths) for the
            /// routes that findPaths yields from Start over the diagrams d.
            /// </summary>
            public override Tuple<int, int, int> Invoke(IEnumerable<Diagram> d)
            {
                IEnumerable<IEnumerable<Element>> paths = this.@this.findPaths(this.Start, d);
                // paths is enumerated twice, once here and once again for the lengths below.
                int count = SeqModule.Fold(IncrementCount.Instance, 0, paths);
                Tuple<int, int> lengths = SeqModule.Fold(RunningMaxSumFactory.Instance, new Tuple<int, int>(0, 0), SeqModule.Map(CountElements.Instance, paths));
                return new Tuple<int, int, int>(count, lengths.Item1, lengths.Item2);
            }
        }
        /// <summary>
        /// Generic counter used by CountItems; it adds one per item whatever the item is.
        /// </summary>
        [Serializable]
        internal sealed class CountEach<T> : OptimizedClosures.FSharpFunc<int, T, int>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal CountEach()
            {
            }
            public override int Invoke(int count, T item)
            {
                return count + 1;
            }
            internal static readonly CountEach<T> Instance = new CountEach<T>();
        }

        /// <summary>
        /// Action that runs measure on each element with the stored db and returns null, F#'s unit
        /// value.
        /// </summary>
        [Serializable]
        internal sealed class MeasureElementAction : FSharpFunc<Element, Unit>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public Sparx db;
            public override Unit Invoke(Element i)
            {
                this.@this.measure(i, this.db);
                return null;
            }
        }

        /// <summary>
        /// Fold step that adds the value part of each (id, value) pair; the id is ignored.
        /// </summary>
        [Serializable]
        internal sealed class SumWeighted : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            internal SumWeighted()
            {
            }
            public override double Invoke(double sum, Tuple<int, double> tupledArg)
            {
                double value = tupledArg.Item2;
                return sum + value;
            }
            internal static readonly SumWeighted Instance = new SumWeighted();
        }

        /// <summary>
        /// Fold step that adds the squared distance of each value from avg: with avg 3, values 1
        /// and 5 give 4 + 4 = 8.
        /// </summary>
        [Serializable]
        internal sealed class SumSquaredDeviation : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            public double avg;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal SumSquaredDeviation(double avg)
            {
                this.avg = avg;
            }
            public override double Invoke(double sum, Tuple<int, double> tupledArg)
            {
                double value = tupledArg.Item2;
                return sum + Math.Pow(value - this.avg, 2.0);
            }
        }

        /// <summary>
        /// Keeps (id, value) pairs whose id has an entry in curTag.
        /// </summary>
        [Serializable]
        internal sealed class HasPropertyTag : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal HasPropertyTag(FSharpMap<int, ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }
            public override bool Invoke(Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                return this.curTag.ContainsKey(id);
            }
        }
        /// <summary>
        /// Exact complement of HasPropertyTag for the same map, so the two filters together split a
        /// list with no overlap and no pair lost.
        /// </summary>
        [Serializable]
        internal sealed class LacksPropertyTag : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal LacksPropertyTag(FSharpMap<int, ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }
            public override bool Invoke(Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                return !this.curTag.ContainsKey(id);
            }
        }
    }
}
