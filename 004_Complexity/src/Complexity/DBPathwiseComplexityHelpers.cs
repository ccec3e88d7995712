/*
 * Enumerates control-flow paths through process elements and reduces them to complexity figures.
 * CollectPaths walks outgoing ControlFlow connectors with the SequenceFlow stereotype, depth first
 * from an element. It carries the list of elements already visited on the way, records a path
 * whenever it reaches an EndEvent, and asks CountIndependentCycles whether a loop back to the
 * current element would repeat a segment already walked, in which case that branch is dropped. The
 * nested classes are F# function objects handed to the F# list, sequence and array folds, filters
 * and maps. PathComplexityCalculator reduces the paths found for a start element to a path count,
 * the longest path length and the summed length. Other closures find or create "Complexity"
 * metrics, classify a value against two bounds, sum weights and squared deviations, and forward
 * calls to a DBPathwiseComplexity instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using EA.Gen.Model;
using EA.Gen.Hub.Script;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Linq;
using Microsoft.FSharp.Core;

namespace Complexity
{
    internal static partial class DBPathwiseComplexityHelpers
    {
        /// <summary>
        /// Maps every diagram object of d to its model element and keeps the non-null ones, in the
        /// order d.Elements yields them. ToList materialises the result, so later folds over the
        /// list do not read d.Elements again.
        /// </summary>
        internal static FSharpList<Element> GetNonNullElements(Diagram d)
        {
            NonNullElementFilter filter = NonNullElementFilter.Instance;
            ICollection<DiagramObject> source = d.Elements;
            return SeqModule.ToList(SeqModule.Filter(filter, SeqModule.Map(DiagramObjectToElement.Instance, source)));
        }

        /// <summary>
        /// Reports whether the walk in l has already gone round the loop through e once. l is the
        /// ancestor list with the most recent element first. Its non-event elements are cut into
        /// segments at each occurrence of e.Id, and the result is the sum over segments of (number
        /// of equal segments − 1), so it is 0 while every segment is distinct. Example with e.Id 5:
        /// for l ids [5,8] the segments are [5] and [5,8], giving 0; for l [5,8,5,8] they are
        /// [5],[5,8],[5,8], with counts 1,2,2, giving 0+1+1 = 2.
        /// </summary>
        internal static int CountIndependentCycles(Element e, FSharpList<Element> l)
        {
            object empty = FSharpList<Element>.Empty;
            int result;
            // An empty ancestor list can hold no loop, so the fold is skipped and 0 is returned.
            if (!l.Equals(empty, LanguagePrimitives.GenericEqualityComparer))
            {
                int id = e.Id;
                // The seed segment [id] means the segment list is never empty, so ListModule.Head
                // and ListModule.Tail below never see an empty list, even when every element of l
                // is filtered out.
                FSharpList<FSharpList<int>> seed = FSharpList<FSharpList<int>>.Cons(
                    FSharpList<int>.Cons(
                        id,
                        FSharpList<int>.Empty
                    ),
                    FSharpList<FSharpList<int>>.Empty);
                FSharpList<int> open = FSharpList<int>.Empty;
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> acc = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(seed, open);
                // The fold runs over l after start, end and intermediate events are removed. Each
                // element with e's Id closes the open segment into the completed list; any other
                // element is pushed onto the open segment.
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupled = ListModule.Fold(new PathExtenderFactory(id), acc, ListModule.Filter(PlainActivityFilter.Instance, l));
                FSharpList<FSharpList<int>> reversed = ListModule.Reverse(tupled.Item1);
                // After reversal the seed [id] is first. The ids left open after the last
                // occurrence of e are appended to that seed and the result is moved to the end.
                // For ids [5,8,5,8] this turns the completed list [[5],[5],[5,8]] plus open [8]
                // into [[5],[5,8],[5,8]].
                FSharpList<FSharpList<int>> aSet = Operators.op_Append(ListModule.Tail(reversed), FSharpList<FSharpList<int>>.Cons(Operators.op_Append(ListModule.Head(reversed), tupled.Item2), FSharpList<FSharpList<int>>.Empty));
                // Each segment is mapped to the number of segments equal to it, itself included,
                // and the fold adds (count − 1) for each one.
                result = ListModule.Fold(SumMinusOneFolder.Instance, 0, ListModule.Map(new MatchingSetTotaller(aSet), aSet));
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Depth-first search from e that returns paths with every complete path from e to an
        /// EndEvent prepended. l holds the ancestors, newest first. A path is stored as e :: l, so
        /// it runs from the EndEvent back to the element the search started at. A branch is
        /// abandoned without adding anything if e is already in l and CountIndependentCycles finds
        /// a repeated segment, or if e is not an EndEvent and has no outgoing sequence flow into
        /// refMap.
        /// </summary>
        internal static FSharpList<FSharpList<Element>> CollectPaths(FSharpMap<int, Element> refMap, Element e, FSharpList<Element> l, FSharpList<FSharpList<Element>> paths)
        {
            int matchValue = ListModule.Filter(new SameIdMatcher(e), l).Length;
            // Checking membership first means the segment count runs only when e closes a loop.
            // The first pass round a loop is still followed; the second pass is cut off, so the
            // recursion ends on cyclic graphs.
            if (matchValue >= 1 && CountIndependentCycles(e, l) > 0)
            {
                return paths;
            }
            // An EndEvent ends the path here; any connectors leaving it are not followed.
            if (string.Equals(e.Stereotype, "EndEvent"))
            {
                return Operators.op_Append(FSharpList<FSharpList<Element>>.Cons(Operators.op_Append(FSharpList<Element>.Cons(e, FSharpList<Element>.Empty), l), FSharpList<FSharpList<Element>>.Empty), paths);
            }
            FSharpFunc<FSharpList<FSharpList<Element>>, FSharpFunc<Element, FSharpList<FSharpList<Element>>>> folder = new PathStepper(refMap, e, l);
            // Only outgoing connectors of type ControlFlow with the SequenceFlow stereotype and a
            // set end element id are followed.
            Connector[] connectors = ArrayModule.Filter(SequenceFlowEndpointFilter.Instance, SeqModule.ToArray(e.StartConnectors));
            int[] targetIds = new int[connectors.Length];
            for (int i = 0; i < targetIds.Length; i = i + 1)
            {
                // The filter above has already required EndElementId to have a value, so reading
                // .Value here does not throw.
                targetIds[i] = connectors[i].EndElementId.Value;
            }
            // Target ids that are not keys of refMap are dropped, because the refMap indexer below
            // throws KeyNotFoundException for a missing key.
            int[] knownIds = ArrayModule.Filter(new KeyPresenceChecker(refMap), targetIds);
            Element[] targets = new Element[knownIds.Length];
            for (int i = 0; i < targets.Length; i = i + 1)
            {
                targets[i] = refMap[knownIds[i]];
            }
            // The fold visits the targets in connector order, threading the accumulated path list
            // through each recursive call with e :: l as the new ancestor list.
            return ArrayModule.Fold(folder, paths, targets);
        }

        /// <summary>
        /// Returns the metric stored under name in set, or else creates one with MetricType
        /// "Complexity", attaches it to e.Metrics and returns it. Only e.Metrics changes: set is an
        /// immutable F# map and stays as it was, so the caller has to rebuild it for a later lookup
        /// to see the new metric.
        /// </summary>
        internal static ObjectMetric GetOrAddComplexityMetric(Element e, FSharpMap<string, ObjectMetric> set, string name)
        {
            FSharpOption<ObjectMetric> valueOption = set.TryFind(name);
            ObjectMetric result;
            // An F# option that holds no value is represented as null, so a non-null option means
            // the name was found.
            if (valueOption != null)
            {
                result = valueOption.Value;
            }
            else
            {
                ObjectMetric objectMetric = new ObjectMetric();
                objectMetric.Metric = name;
                objectMetric.MetricType = "Complexity";
                e.Metrics.Add(objectMetric);
                result = objectMetric;
            }
            return result;
        }

        internal static FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> CreatePathComplexityCalculator(DBPathwiseComplexity @this, Element e)
        {
            return new PathComplexityCalculator(e, @this);
        }

        /// <summary>
        /// Counts the items by walking the whole sequence, giving 0 for an empty one.
        /// </summary>
        internal static int CountItems<T>(IEnumerable<T> l)
        {
            return SeqModule.Fold(CountingFolder<T>.Instance, 0, l);
        }

        /// <summary>
        /// Both bounds are inclusive in the Normal band. With low 2 and high 5, a value of 5 is
        /// "Normal", 5.1 is "High" and 1.9 is "Low". A NaN value fails both comparisons and is
        /// reported as "Normal".
        /// </summary>
        internal static string ClassifyValue(double low, double high, double v)
        {
            string result;
            if (v > high)
            {
                result = "High";
            }
            else
            {
                if (v < low)
                {
                    result = "Low";
                }
                else
                {
                    result = "Normal";
                }
            }
            return result;
        }

        /// <summary>
        /// Folder over diagrams that puts each diagram's non-null elements in front of those
        /// gathered so far. Elements of later diagrams therefore come first, and an element shown
        /// on several diagrams appears once per diagram.
        /// </summary>
        [Serializable]
        internal sealed class DiagramElementAppender : OptimizedClosures.FSharpFunc<FSharpList<Element>, Diagram, FSharpList<Element>>
        {
            [DebuggerNonUserCode]
            internal DiagramElementAppender()
            {
            }

            public override FSharpList<Element> Invoke(FSharpList<Element> a, Diagram y)
            {
                return Operators.op_Append(GetNonNullElements(y), a);
            }

            internal static readonly DiagramElementAppender Instance = new DiagramElementAppender();
        }

        /// <summary>
        /// Pairs each element with its Id as an (id, element) tuple.
        /// </summary>
        [Serializable]
        internal sealed class ElementIdPairer : FSharpFunc<Element, Tuple<int, Element>>
        {
            [DebuggerNonUserCode]
            internal ElementIdPairer()
            {
            }

            public override Tuple<int, Element> Invoke(Element i)
            {
                return new Tuple<int, Element>(i.Id, i);
            }

            internal static readonly ElementIdPairer Instance = new ElementIdPairer();
        }

        /// <summary>
        /// Keeps elements whose stereotype is exactly "StartEvent" or "IntermediateEvent". The
        /// comparison is ordinal and case-sensitive, and a null stereotype matches neither.
        /// </summary>
        [Serializable]
        internal sealed class StartOrIntermediateEventFilter : FSharpFunc<Element, bool>
        {
            [DebuggerNonUserCode]
            internal StartOrIntermediateEventFilter()
            {
            }

            public override bool Invoke(Element i)
            {
                bool result;
                if (string.Equals(i.Stereotype, "StartEvent"))
                {
                    result = true;
                }
                else
                {
                    result = string.Equals(i.Stereotype, "IntermediateEvent");
                }
                return result;
            }

            internal static readonly StartOrIntermediateEventFilter Instance = new StartOrIntermediateEventFilter();
        }

        /// <summary>
        /// Folder that starts a fresh CollectPaths search from each element v with no ancestors,
        /// threading the path list found so far through every search.
        /// </summary>
        [Serializable]
        internal sealed class PathCollector : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<Element>>, Element, FSharpList<FSharpList<Element>>>
        {
            public FSharpMap<int, Element> refMap;

            [DebuggerNonUserCode]
            internal PathCollector(FSharpMap<int, Element> refMap)
            {
                this.refMap = refMap;
            }

            public override FSharpList<FSharpList<Element>> Invoke(FSharpList<FSharpList<Element>> a, Element v)
            {
                return CollectPaths(this.refMap, v, FSharpList<Element>.Empty, a);
            }
        }

        /// <summary>
        /// An F# list already implements IEnumerable, so the list is returned as it is, typed as a
        /// sequence.
        /// </summary>
        [Serializable]
        internal sealed class ElementListAsSequence : FSharpFunc<FSharpList<Element>, IEnumerable<Element>>
        {
            [DebuggerNonUserCode]
            internal ElementListAsSequence()
            {
            }

            public override IEnumerable<Element> Invoke(FSharpList<Element> i)
            {
                return i;
            }

            internal static readonly ElementListAsSequence Instance = new ElementListAsSequence();
        }

        /// <summary>
        /// Keeps an element only when it is not null, so that later reads of Id or Stereotype have
        /// an object to read.
        /// </summary>
        [Serializable]
        internal sealed class NonNullElementFilter : FSharpFunc<Element, bool>
        {
            [DebuggerNonUserCode]
            internal NonNullElementFilter()
            {
            }

            public override bool Invoke(Element i)
            {
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(i, null) == false;
            }

            internal static readonly NonNullElementFilter Instance = new NonNullElementFilter();
        }

        /// <summary>
        /// Returns the element a diagram object refers to, which may be null; GetNonNullElements
        /// removes those nulls afterwards.
        /// </summary>
        [Serializable]
        internal sealed class DiagramObjectToElement : FSharpFunc<DiagramObject, Element>
        {
            [DebuggerNonUserCode]
            internal DiagramObjectToElement()
            {
            }

            public override Element Invoke(DiagramObject i)
            {
                return i.Element;
            }

            internal static readonly DiagramObjectToElement Instance = new DiagramObjectToElement();
        }

        /// <summary>
        /// One step of the segment-splitting fold in CountIndependentCycles. It holds the fold
        /// state as fields and returns the next state for element y.
        /// </summary>
        [Serializable]
        internal sealed class PathExtender : FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>
        {
            public int TargetId;

            /// <summary>
            /// Finished segments, newest first. Each finished segment begins with TargetId.
            /// </summary>
            public FSharpList<FSharpList<int>> CompletedPaths;

            /// <summary>
            /// Ids seen since the last occurrence of TargetId, newest first.
            /// </summary>
            public FSharpList<int> CurrentPath;

            [DebuggerNonUserCode]
            internal PathExtender(int id, FSharpList<FSharpList<int>> h, FSharpList<int> w)
            {
                this.TargetId = id;
                this.CompletedPaths = h;
                this.CurrentPath = w;
            }

            public override Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> Invoke(Element y)
            {
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> result;
                // Reaching the target closes the open segment: [TargetId] @ CurrentPath is pushed
                // onto CompletedPaths, and the open segment starts empty again.
                if (y.Id == this.TargetId)
                {
                    result = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(Operators.op_Append(FSharpList<FSharpList<int>>.Cons(Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath), FSharpList<FSharpList<int>>.Empty), this.CompletedPaths), FSharpList<int>.Empty);
                }
                else
                {
                    // Any other element is pushed onto the front of the open segment; the
                    // completed segments are unchanged.
                    result = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(this.CompletedPaths, Operators.op_Append(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath));
                }
                return result;
            }
        }

        /// <summary>
        /// Curried folder for ListModule.Fold, which supplies the state first and the element
        /// second. Each call unpacks the (segments, open) tuple and returns a new PathExtender
        /// bound to that state.
        /// </summary>
        [Serializable]
        internal sealed class PathExtenderFactory : FSharpFunc<Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>, FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>>
        {
            public int TargetId;

            [DebuggerNonUserCode]
            internal PathExtenderFactory(int id)
            {
                this.TargetId = id;
            }

            public override FSharpFunc<Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>> Invoke(Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupledArg)
            {
                FSharpList<FSharpList<int>> segments = tupledArg.Item1;
                FSharpList<int> open = tupledArg.Item2;
                return new PathExtender(this.TargetId, segments, open);
            }
        }

        /// <summary>
        /// Keeps elements whose stereotype is not StartEvent, EndEvent or IntermediateEvent, so
        /// events never take part in segment comparison. An element with a null stereotype counts
        /// as plain and is kept.
        /// </summary>
        [Serializable]
        internal sealed class PlainActivityFilter : FSharpFunc<Element, bool>
        {
            [DebuggerNonUserCode]
            internal PlainActivityFilter()
            {
            }

            public override bool Invoke(Element i)
            {
                bool result;
                if (!string.Equals(i.Stereotype, "StartEvent") && !string.Equals(i.Stereotype, "EndEvent"))
                {
                    result = !string.Equals(i.Stereotype, "IntermediateEvent");
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly PlainActivityFilter Instance = new PlainActivityFilter();
        }

        /// <summary>
        /// Each count passed in includes the segment matching itself, so one is taken off per
        /// segment. Counts 1,2,2 sum to 0+1+1 = 2.
        /// </summary>
        [Serializable]
        internal sealed class SumMinusOneFolder : OptimizedClosures.FSharpFunc<int, int, int>
        {
            [DebuggerNonUserCode]
            internal SumMinusOneFolder()
            {
            }

            public override int Invoke(int e, int y)
            {
                return e + y - 1;
            }

            internal static readonly SumMinusOneFolder Instance = new SumMinusOneFolder();
        }

        /// <summary>
        /// Counts list-valued items equal to Target. F# list equality is structural and
        /// order-sensitive: [5,8] matches [5,8] but not [8,5].
        /// </summary>
        [Serializable]
        internal sealed class MatchingSetCounter : OptimizedClosures.FSharpFunc<int, FSharpList<int>, int>
        {
            public FSharpList<int> Target;

            [DebuggerNonUserCode]
            internal MatchingSetCounter(FSharpList<int> i)
            {
                this.Target = i;
            }

            public override int Invoke(int x, FSharpList<int> y)
            {
                int result;
                if (this.Target.Equals(y, LanguagePrimitives.GenericEqualityComparer))
                {
                    result = x + 1;
                }
                else
                {
                    result = x;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns how many entries of sets equal i. When i is itself taken from sets the count is
        /// at least 1. Mapping every entry this way costs time quadratic in the number of segments.
        /// </summary>
        [Serializable]
        internal sealed class MatchingSetTotaller : FSharpFunc<FSharpList<int>, int>
        {
            public FSharpList<FSharpList<int>> sets;

            [DebuggerNonUserCode]
            internal MatchingSetTotaller(FSharpList<FSharpList<int>> sets)
            {
                this.sets = sets;
            }

            public override int Invoke(FSharpList<int> i)
            {
                return ListModule.Fold(new MatchingSetCounter(i), 0, this.sets);
            }
        }

        /// <summary>
        /// Matches on Id rather than reference, so a different Element object with the same Id
        /// counts as the same node.
        /// </summary>
        [Serializable]
        internal sealed class SameIdMatcher : FSharpFunc<Element, bool>
        {
            public Element Reference;

            [DebuggerNonUserCode]
            internal SameIdMatcher(Element e)
            {
                this.Reference = e;
            }

            public override bool Invoke(Element i)
            {
                return i.Id == this.Reference.Id;
            }
        }

        /// <summary>
        /// Folder over the targets of Current. It recurses into each target v with Current pushed
        /// onto Ancestors, so the child sees the path newest first.
        /// </summary>
        [Serializable]
        internal sealed class PathStepper : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<Element>>, Element, FSharpList<FSharpList<Element>>>
        {
            public FSharpMap<int, Element> refMap;

            public Element Current;

            public FSharpList<Element> Ancestors;

            [DebuggerNonUserCode]
            internal PathStepper(FSharpMap<int, Element> refMap, Element e, FSharpList<Element> l)
            {
                this.refMap = refMap;
                this.Current = e;
                this.Ancestors = l;
            }

            public override FSharpList<FSharpList<Element>> Invoke(FSharpList<FSharpList<Element>> a, Element v)
            {
                return CollectPaths(this.refMap, v, Operators.op_Append(FSharpList<Element>.Cons(this.Current, FSharpList<Element>.Empty), this.Ancestors), a);
            }
        }

        /// <summary>
        /// Tests whether a target id is a key of refMap before the indexer is used on it.
        /// </summary>
        [Serializable]
        internal sealed class KeyPresenceChecker : FSharpFunc<int, bool>
        {
            public FSharpMap<int, Element> refMap;

            [DebuggerNonUserCode]
            internal KeyPresenceChecker(FSharpMap<int, Element> refMap)
            {
                this.refMap = refMap;
            }

            public override bool Invoke(int c)
            {
                return this.refMap.ContainsKey(c);
            }
        }

        /// <summary>
        /// Accepts a connector only when its type is "ControlFlow", its stereotype is
        /// "SequenceFlow" (both exact, case-sensitive) and it has an end element id.
        /// </summary>
        [Serializable]
        internal sealed class SequenceFlowEndpointFilter : FSharpFunc<Connector, bool>
        {
            [DebuggerNonUserCode]
            internal SequenceFlowEndpointFilter()
            {
            }

            public override bool Invoke(Connector c)
            {
                bool result;
                if (string.Equals(c.ConnectorType, "ControlFlow") && string.Equals(c.Stereotype, "SequenceFlow"))
                {
                    int? endElementId = c.EndElementId;
                    result = endElementId.HasValue;
                }
                else
                {
                    result = false;
                }
                return result;
            }

            internal static readonly SequenceFlowEndpointFilter Instance = new SequenceFlowEndpointFilter();
        }

        /// <summary>
        /// Wraps a single metric in a one-element QuerySource so it can be used as the source of an
        /// F# query expression.
        /// </summary>
        [Serializable]
        internal sealed class SingleMetricQueryWrapper : FSharpFunc<ObjectMetric, QuerySource<ObjectMetric, object>>
        {
            [DebuggerNonUserCode]
            internal SingleMetricQueryWrapper()
            {
            }

            public override QuerySource<ObjectMetric, object> Invoke(ObjectMetric r)
            {
                IEnumerable<ObjectMetric> source = SeqModule.Singleton(r);
                return new QuerySource<ObjectMetric, object>(source);
            }

            internal static readonly SingleMetricQueryWrapper Instance = new SingleMetricQueryWrapper();
        }

        /// <summary>
        /// Matches the MetricType value that GetOrAddComplexityMetric assigns to new metrics; the
        /// comparison is exact.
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

            internal static readonly ComplexityMetricFilter Instance = new ComplexityMetricFilter();
        }

        /// <summary>
        /// Keys each metric by its Metric name, which is the key GetOrAddComplexityMetric looks
        /// metrics up by.
        /// </summary>
        [Serializable]
        internal sealed class MetricNameKeyer : FSharpFunc<ObjectMetric, Tuple<string, ObjectMetric>>
        {
            [DebuggerNonUserCode]
            internal MetricNameKeyer()
            {
            }

            public override Tuple<string, ObjectMetric> Invoke(ObjectMetric r)
            {
                return new Tuple<string, ObjectMetric>(r.Metric, r);
            }

            internal static readonly MetricNameKeyer Instance = new MetricNameKeyer();
        }

        [Serializable]
        internal sealed class ProblemIssueCreator : FSharpFunc<Tuple<int, ObjectProblem>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            public Sparx Database;

            public override Unit Invoke(Tuple<int, ObjectProblem> tupledArg)
            {
                int id = tupledArg.Item1;
                ObjectProblem problem = tupledArg.Item2;
                if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(problem, null))
                {
                    this.@this.createIssue(id, this.Database);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Folder over characters that becomes true at the first digit and stays true, so a fold
        /// seeded with false tells whether any character is a digit: "A1b" gives true, and an empty
        /// string gives the seed. char.IsDigit accepts any Unicode decimal digit.
        /// </summary>
        [Serializable]
        internal sealed class DigitPresenceAccumulator : OptimizedClosures.FSharpFunc<bool, char, bool>
        {
            [DebuggerNonUserCode]
            internal DigitPresenceAccumulator()
            {
            }

            public override bool Invoke(bool a, char y)
            {
                bool result;
                if (a)
                {
                    result = a;
                }
                else
                {
                    result = char.IsDigit(y);
                }
                return result;
            }

            internal static readonly DigitPresenceAccumulator Instance = new DigitPresenceAccumulator();
        }

        /// <summary>
        /// Lets a Diagram array be passed to a measure that takes IEnumerable&lt;Diagram&gt;; the
        /// array is handed over without copying.
        /// </summary>
        [Serializable]
        internal sealed class DiagramArrayMeasurer : FSharpFunc<Diagram[], Tuple<int, int, int>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> Measure;

            [DebuggerNonUserCode]
            internal DiagramArrayMeasurer(FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> clo1)
            {
                this.Measure = clo1;
            }

            public override Tuple<int, int, int> Invoke(Diagram[] arg10)
            {
                return this.Measure.Invoke(arg10);
            }
        }

        [Serializable]
        internal sealed class PathMeasurerFactory : FSharpFunc<Element, FSharpFunc<Diagram[], Tuple<int, int, int>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            public override FSharpFunc<Diagram[], Tuple<int, int, int>> Invoke(Element arg00)
            {
                FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>> clo = CreatePathComplexityCalculator(this.@this, arg00);
                return new DiagramArrayMeasurer(clo);
            }
        }

        /// <summary>
        /// Counts paths; the path contents are ignored.
        /// </summary>
        [Serializable]
        internal sealed class PathCountIncrementer : OptimizedClosures.FSharpFunc<int, IEnumerable<Element>, int>
        {
            [DebuggerNonUserCode]
            internal PathCountIncrementer()
            {
            }

            public override int Invoke(int a, IEnumerable<Element> y)
            {
                return a + 1;
            }

            internal static readonly PathCountIncrementer Instance = new PathCountIncrementer();
        }

        /// <summary>
        /// One fold step that holds the running (maximum, total) and adds length y. Lengths 3, 5
        /// and 2 from (0,0) give (3,3), (5,8) and then (5,10).
        /// </summary>
        [Serializable]
        internal sealed class RunningMaxSum : FSharpFunc<int, Tuple<int, int>>
        {
            public int MaxSoFar;

            public int SumSoFar;

            [DebuggerNonUserCode]
            internal RunningMaxSum(int m, int t)
            {
                this.MaxSoFar = m;
                this.SumSoFar = t;
            }

            public override Tuple<int, int> Invoke(int y)
            {
                return new Tuple<int, int>(y > this.MaxSoFar ? y : this.MaxSoFar, this.SumSoFar + y);
            }
        }

        /// <summary>
        /// Curried folder for SeqModule.Fold: it unpacks the (max, total) state into a new
        /// RunningMaxSum for the next length.
        /// </summary>
        [Serializable]
        internal sealed class RunningMaxSumFactory : FSharpFunc<Tuple<int, int>, FSharpFunc<int, Tuple<int, int>>>
        {
            [DebuggerNonUserCode]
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
        /// Gives the number of elements in one path.
        /// </summary>
        [Serializable]
        internal sealed class ElementSequenceCounter : FSharpFunc<IEnumerable<Element>, int>
        {
            [DebuggerNonUserCode]
            internal ElementSequenceCounter()
            {
            }

            public override int Invoke(IEnumerable<Element> i)
            {
                return CountItems(i);
            }

            internal static readonly ElementSequenceCounter Instance = new ElementSequenceCounter();
        }

        [Serializable]
        internal sealed partial class PathComplexityCalculator : FSharpFunc<IEnumerable<Diagram>, Tuple<int, int, int>>
        {
            public Element Start;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            internal PathComplexityCalculator(Element start, DBPathwiseComplexity @this)
            {
                this.Start = start;
                this.@this = @this;
            }

            /// <summary>
            /// Returns (path count, longest path length, summed path length) for the paths
            /// findPaths yields from Start over the diagrams d. With no paths the result is
            /// (0,0,0). The path sequence is enumerated twice, once per fold.
            /// </summary>
            public override Tuple<int, int, int> Invoke(IEnumerable<Diagram> d)
            {
                IEnumerable<IEnumerable<Element>> source = this.@this.findPaths(this.Start, d);
                int num = SeqModule.Fold(PathCountIncrementer.Instance, 0, source);
                Tuple<int, int> acc = SeqModule.Fold(RunningMaxSumFactory.Instance, new Tuple<int, int>(0, 0), SeqModule.Map(ElementSequenceCounter.Instance, source));
                return new Tuple<int, int, int>(num, acc.Item1, acc.Item2);
            }
        }

        /// <summary>
        /// Folder that adds one per item whatever the item is. Each closed type T gets its own
        /// shared Instance.
        /// </summary>
        [Serializable]
        internal sealed class CountingFolder<T> : OptimizedClosures.FSharpFunc<int, T, int>
        {
            [DebuggerNonUserCode]
            internal CountingFolder()
            {
            }

            public override int Invoke(int b, T y)
            {
                return b + 1;
            }

            internal static readonly CountingFolder<T> Instance = new CountingFolder<T>();
        }

        /// <summary>
        /// Runs measure on each element it is given, using Database. Both fields must be assigned
        /// before use, since there is no constructor.
        /// </summary>
        [Serializable]
        internal sealed class ElementMeasurer : FSharpFunc<Element, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            public Sparx Database;

            public override Unit Invoke(Element i)
            {
                this.@this.measure(i, this.Database);
                return null;
            }
        }

        /// <summary>
        /// Sums the value part of (id, value) pairs and ignores the id.
        /// </summary>
        [Serializable]
        internal sealed class WeightSumAccumulator : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            [DebuggerNonUserCode]
            internal WeightSumAccumulator()
            {
            }

            public override double Invoke(double sum, Tuple<int, double> tupledArg)
            {
                double weight = tupledArg.Item2;
                return sum + weight;
            }

            internal static readonly WeightSumAccumulator Instance = new WeightSumAccumulator();
        }

        /// <summary>
        /// Adds the squared deviation of each value from Average; the total is not divided here.
        /// With Average 3, values 2 and 4 add 1 + 1 = 2.
        /// </summary>
        [Serializable]
        internal sealed class VarianceAccumulator : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            public double Average;

            [DebuggerNonUserCode]
            internal VarianceAccumulator(double avg)
            {
                this.Average = avg;
            }

            public override double Invoke(double a, Tuple<int, double> tupledArg)
            {
                double curTagInt = tupledArg.Item2;
                return a + Math.Pow(curTagInt - this.Average, 2);
            }
        }

        /// <summary>
        /// Keeps (id, value) pairs whose id is a key of curTag. Together with
        /// TaggedPropertyAbsenceTest over the same map, it splits the pairs into two disjoint
        /// groups.
        /// </summary>
        [Serializable]
        internal sealed class TaggedPropertyPresenceTest : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;

            [DebuggerNonUserCode]
            internal TaggedPropertyPresenceTest(FSharpMap<int, ObjectProperty> curTag)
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
        /// Keeps pairs whose id is not a key of curTag, the exact complement of
        /// TaggedPropertyPresenceTest.
        /// </summary>
        [Serializable]
        internal sealed class TaggedPropertyAbsenceTest : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;

            [DebuggerNonUserCode]
            internal TaggedPropertyAbsenceTest(FSharpMap<int, ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }

            public override bool Invoke(Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                return this.curTag.ContainsKey(id) == false;
            }
        }
    }
}
