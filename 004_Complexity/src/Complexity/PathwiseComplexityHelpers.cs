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
    internal static partial class PathwiseComplexityHelpers
    {
        /// <summary>
        /// Maps each diagram object to its element and drops objects whose element is null.
        /// </summary>
        internal static FSharpList<EA.Gen.Model.Element> GetNonNullElements(EA.Gen.Model.Diagram d)
        {
            NonNullElementFilter filter = NonNullElementFilter.Instance;
            ICollection<DiagramObject> source = d.Elements;
            return SeqModule.ToList<EA.Gen.Model.Element>(SeqModule.Filter<EA.Gen.Model.Element>(filter, SeqModule.Map<DiagramObject, EA.Gen.Model.Element>(DiagramObjectToElement.Instance, source)));
        }

        /// <summary>
        /// Returns 0 when the ancestor list is empty. Otherwise it cuts the ancestors at every
        /// occurrence of e's id and measures how often the same run of ids repeats. List equality
        /// is structural, so the same ids in a different order count as a different segment.
        /// </summary>
        internal static int CountIndependentCycles(EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l)
        {
            object left = FSharpList<EA.Gen.Model.Element>.Empty;
            int result;
            if (!l.Equals(left, LanguagePrimitives.GenericEqualityComparer))
            {
                EA.Gen.Model.Element curEl = e;
                int id = curEl.Id;
                FSharpList<FSharpList<int>> h = FSharpList<FSharpList<int>>.Cons(
                    FSharpList<int>.Cons(
                        id,
                        FSharpList<int>.Empty
                    ),
                    FSharpList<FSharpList<int>>.Empty);
                FSharpList<int> empty = FSharpList<int>.Empty;
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> acc = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(h, empty);
                FSharpList<EA.Gen.Model.Element> inputList = l;
                // The fold walks the ancestor list, most recent first, and keeps only plain
                // activities, so events never split or join segments. Each time the fold meets an
                // element with this element's id, the ids gathered since the last match close into
                // a segment. Other ids pile onto the open segment.
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupled = ListModule.Fold<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>(new PathExtenderFactory(id), acc, ListModule.Filter<EA.Gen.Model.Element>(PlainActivityFilter.Instance, inputList));
                FSharpList<FSharpList<int>> h2 = ListModule.Reverse<FSharpList<int>>(tupled.Item1);
                // After the reverse, the head is the seed list holding only this id. The ids left
                // open after the last match are joined onto it, so nothing collected is dropped.
                // For seed [7] with a leftover of 3, 4, the set becomes [7, 3, 4], placed last.
                FSharpList<FSharpList<int>> aSet = Operators.op_Append(ListModule.Tail<FSharpList<int>>(h2), FSharpList<FSharpList<int>>.Cons(Operators.op_Append(ListModule.Head<FSharpList<int>>(h2), tupled.Item2), FSharpList<FSharpList<int>>.Empty));
                // Each segment is counted against the whole set, including itself, so every count
                // is at least 1. SumMinusOneFolder then adds count minus 1 for each one. A segment
                // that occurs k times adds k*(k-1) in total. Example: segments A, A, B give counts
                // 2, 2, 1, so the result is 1 + 1 + 0 = 2. Only repeated segments push the result
                // above 0.
                result = ListModule.Fold<int, int>(SumMinusOneFolder.Instance, 0, ListModule.Map(new MatchingSetTotaller(aSet), aSet));
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Depth-first walk over outgoing sequence flows. It builds the list of all paths that
        /// reach an EndEvent. l holds the ancestors, nearest first. paths is the accumulator
        /// threaded through every branch.
        /// </summary>
        internal static FSharpList<FSharpList<EA.Gen.Model.Element>> CollectPaths(FSharpMap<int, EA.Gen.Model.Element> refMap, EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l, FSharpList<FSharpList<EA.Gen.Model.Element>> paths)
        {
            FSharpList<EA.Gen.Model.Element> source = ListModule.Filter<EA.Gen.Model.Element>(new SameIdMatcher(e), l);
            FSharpList<EA.Gen.Model.Element> src = source;
            int matchValue = src.Length;
            // The walk stops only when e is already an ancestor and a repeated segment exists. A
            // first return into a loop has no repeat yet, so the loop is followed once more. The
            // walk then drops this branch and returns the paths collected so far, unchanged.
            if (matchValue >= 1 && CountIndependentCycles(e, l) > 0)
            {
                return paths;
            }
            if (string.Equals(e.Stereotype, "EndEvent"))
            {
                // A finished path is stored as e consed onto the ancestors, so it runs from the
                // end event back to the root. Paths are prepended, so the last one found comes
                // first.
                return Operators.op_Append(FSharpList<FSharpList<EA.Gen.Model.Element>>.Cons(Operators.op_Append(FSharpList<EA.Gen.Model.Element>.Cons(e, FSharpList<EA.Gen.Model.Element>.Empty), l), FSharpList<FSharpList<EA.Gen.Model.Element>>.Empty), paths);
            }
            FSharpFunc<FSharpList<FSharpList<EA.Gen.Model.Element>>, FSharpFunc<EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>>> folder = new PathStepper(refMap, e, l);
            FSharpList<FSharpList<EA.Gen.Model.Element>> initialState = paths;
            // Only ControlFlow connectors stereotyped SequenceFlow with a set end id pass this
            // filter. That is what makes the .Value read below safe.
            EA.Gen.Model.Connector[] connectors = ArrayModule.Filter<EA.Gen.Model.Connector>(SequenceFlowEndpointFilter.Instance, SeqModule.ToArray<EA.Gen.Model.Connector>(e.StartConnectors));
            int[] source2 = new int[connectors.Length];
            for (int i = 0; i < source2.Length; i = i + 1)
            {
                source2[i] = connectors[i].EndElementId.Value;
            }
            // Targets whose id is not a key of refMap are skipped. Flows that lead to elements
            // outside the collected diagrams are therefore not followed.
            int[] source3 = ArrayModule.Filter<int>(new KeyPresenceChecker(refMap), source2);
            EA.Gen.Model.Element[] targetConnectors = new EA.Gen.Model.Element[source3.Length];
            for (int i = 0; i < targetConnectors.Length; i = i + 1)
            {
                targetConnectors[i] = refMap[source3[i]];
            }
            // Branches are folded in connector order. Each recursive call receives the paths from
            // the branches before it.
            return ArrayModule.Fold<EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>>(folder, initialState, targetConnectors);
        }

        /// <summary>
        /// Returns the existing metric named name, or creates a Complexity metric and attaches it
        /// to e. The passed map is left unchanged, so it does not reflect the metric just added.
        /// </summary>
        internal static EA.Gen.Model.ObjectMetric GetOrAddComplexityMetric(EA.Gen.Model.Element e, FSharpMap<string, EA.Gen.Model.ObjectMetric> set, string name)
        {
            FSharpOption<EA.Gen.Model.ObjectMetric> valueOption = set.TryFind(name);
            EA.Gen.Model.ObjectMetric result;
            if (valueOption != null)
            {
                result = valueOption.Value;
            }
            else
            {
                EA.Gen.Model.ObjectMetric objectMetric = new EA.Gen.Model.ObjectMetric();
                objectMetric.Metric = name;
                objectMetric.MetricType = "Complexity";
                e.Metrics.Add(objectMetric);
                result = objectMetric;
            }
            return result;
        }

        internal static FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> CreatePathComplexityCalculator(DBPathwiseComplexity @this, EA.Gen.Model.Element e)
        {
            DBPathwiseComplexity dBPathwiseComplexity = @this;
            return new PathComplexityCalculator(e, dBPathwiseComplexity);
        }

        internal static int CountItems<T>(IEnumerable<T> l)
        {
            return SeqModule.Fold<T, int>(CountingFolder<T>.Instance, 0, l);
        }

        /// <summary>
        /// Both bounds count as Normal. With low 2 and high 5, the value 5 gives Normal, 5.1 gives
        /// High and 1.9 gives Low.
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

        [Serializable]
        internal sealed class DiagramElementAppender : OptimizedClosures.FSharpFunc<FSharpList<EA.Gen.Model.Element>, EA.Gen.Model.Diagram, FSharpList<EA.Gen.Model.Element>>
        {
            [DebuggerNonUserCode]
            internal DiagramElementAppender()
            {
            }

            /// <summary>
            /// Each diagram's elements go in front of the accumulator, so later diagrams come
            /// first. An element shown on several diagrams appears once for each diagram.
            /// </summary>
            public override FSharpList<EA.Gen.Model.Element> Invoke(FSharpList<EA.Gen.Model.Element> a, EA.Gen.Model.Diagram y)
            {
                return Operators.op_Append<EA.Gen.Model.Element>(PathwiseComplexityHelpers.GetNonNullElements(y), a);
            }

            internal static readonly DiagramElementAppender Instance = new DiagramElementAppender();
        }

        [Serializable]
        internal sealed class ElementIdPairer : FSharpFunc<EA.Gen.Model.Element, Tuple<int, EA.Gen.Model.Element>>
        {
            [DebuggerNonUserCode]
            internal ElementIdPairer()
            {
            }

            /// <summary>
            /// Pairs the id with the element, for building an id-keyed map.
            /// </summary>
            public override Tuple<int, EA.Gen.Model.Element> Invoke(EA.Gen.Model.Element i)
            {
                return new Tuple<int, EA.Gen.Model.Element>(i.Id, i);
            }

            internal static readonly ElementIdPairer Instance = new ElementIdPairer();
        }

        /// <summary>
        /// Selects elements stereotyped StartEvent or IntermediateEvent.
        /// </summary>
        [Serializable]
        internal sealed class StartOrIntermediateEventFilter : FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [DebuggerNonUserCode]
            internal StartOrIntermediateEventFilter()
            {
            }

            public override bool Invoke(EA.Gen.Model.Element i)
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
        /// Starts a separate walk from each root element with no ancestors. All roots share one
        /// path accumulator.
        /// </summary>
        [Serializable]
        internal sealed class PathCollector : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>>
        {
            public FSharpMap<int, EA.Gen.Model.Element> refMap;

            [DebuggerNonUserCode]
            internal PathCollector(FSharpMap<int, EA.Gen.Model.Element> refMap)
            {
                this.refMap = refMap;
            }

            public override FSharpList<FSharpList<EA.Gen.Model.Element>> Invoke(FSharpList<FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v)
            {
                // Each root starts with an empty ancestor list.
                return PathwiseComplexityHelpers.CollectPaths(this.refMap, v, FSharpList<EA.Gen.Model.Element>.Empty, a);
            }
        }

        [Serializable]
        internal sealed class ElementListAsSequence : FSharpFunc<FSharpList<EA.Gen.Model.Element>, IEnumerable<EA.Gen.Model.Element>>
        {
            [DebuggerNonUserCode]
            internal ElementListAsSequence()
            {
            }

            /// <summary>
            /// An F# list already is an IEnumerable, so no copy is made here.
            /// </summary>
            public override IEnumerable<EA.Gen.Model.Element> Invoke(FSharpList<EA.Gen.Model.Element> i)
            {
                return i;
            }

            internal static readonly ElementListAsSequence Instance = new ElementListAsSequence();
        }

        [Serializable]
        internal sealed class NonNullElementFilter : FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [DebuggerNonUserCode]
            internal NonNullElementFilter()
            {
            }

            public override bool Invoke(EA.Gen.Model.Element i)
            {
                return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<EA.Gen.Model.Element>(i, null) == false;
            }

            internal static readonly NonNullElementFilter Instance = new NonNullElementFilter();
        }

        [Serializable]
        internal sealed class DiagramObjectToElement : FSharpFunc<DiagramObject, EA.Gen.Model.Element>
        {
            [DebuggerNonUserCode]
            internal DiagramObjectToElement()
            {
            }

            public override EA.Gen.Model.Element Invoke(DiagramObject i)
            {
                return i.Element;
            }

            internal static readonly DiagramObjectToElement Instance = new DiagramObjectToElement();
        }

        [Serializable]
        internal sealed class PathExtender : FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>
        {
            public int TargetId;

            public FSharpList<FSharpList<int>> CompletedPaths;

            public FSharpList<int> CurrentPath;

            [DebuggerNonUserCode]
            internal PathExtender(int id, FSharpList<FSharpList<int>> h, FSharpList<int> w)
            {
                this.TargetId = id;
                this.CompletedPaths = h;
                this.CurrentPath = w;
            }

            public override Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> Invoke(EA.Gen.Model.Element y)
            {
                Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> result;
                if (y.Id == this.TargetId)
                {
                    result = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(Operators.op_Append<FSharpList<int>>(FSharpList<FSharpList<int>>.Cons(Operators.op_Append<int>(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath), FSharpList<FSharpList<int>>.Empty), this.CompletedPaths), FSharpList<int>.Empty);
                }
                else
                {
                    result = new Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>(this.CompletedPaths, Operators.op_Append<int>(FSharpList<int>.Cons(y.Id, FSharpList<int>.Empty), this.CurrentPath));
                }
                return result;
            }
        }

        [Serializable]
        internal sealed class PathExtenderFactory : FSharpFunc<Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>, FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>>>
        {
            public int TargetId;

            [DebuggerNonUserCode]
            internal PathExtenderFactory(int id)
            {
                this.TargetId = id;
            }

            public override FSharpFunc<EA.Gen.Model.Element, Tuple<FSharpList<FSharpList<int>>, FSharpList<int>>> Invoke(Tuple<FSharpList<FSharpList<int>>, FSharpList<int>> tupledArg)
            {
                FSharpList<FSharpList<int>> h = tupledArg.Item1;
                FSharpList<int> w = tupledArg.Item2;
                return new PathExtender(this.TargetId, h, w);
            }
        }

        /// <summary>
        /// True only for elements that are not Start, End or Intermediate events. An element with
        /// no stereotype counts as a plain activity.
        /// </summary>
        [Serializable]
        internal sealed class PlainActivityFilter : FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [DebuggerNonUserCode]
            internal PlainActivityFilter()
            {
            }

            public override bool Invoke(EA.Gen.Model.Element i)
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
        /// Adds 1 for every list in the fold that is structurally equal to Target.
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
                return ListModule.Fold<FSharpList<int>, int>(new MatchingSetCounter(i), 0, this.sets);
            }
        }

        [Serializable]
        internal sealed class SameIdMatcher : FSharpFunc<EA.Gen.Model.Element, bool>
        {
            public EA.Gen.Model.Element Reference;

            [DebuggerNonUserCode]
            internal SameIdMatcher(EA.Gen.Model.Element e)
            {
                this.Reference = e;
            }

            public override bool Invoke(EA.Gen.Model.Element i)
            {
                return i.Id == this.Reference.Id;
            }
        }

        /// <summary>
        /// Folder used for each successor. It pushes the current element in front of the ancestors,
        /// keeping the list nearest first, then continues the walk from the successor.
        /// </summary>
        [Serializable]
        internal sealed class PathStepper : OptimizedClosures.FSharpFunc<FSharpList<FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, FSharpList<FSharpList<EA.Gen.Model.Element>>>
        {
            public FSharpMap<int, EA.Gen.Model.Element> refMap;

            public EA.Gen.Model.Element Current;

            public FSharpList<EA.Gen.Model.Element> Ancestors;

            [DebuggerNonUserCode]
            internal PathStepper(FSharpMap<int, EA.Gen.Model.Element> refMap, EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l)
            {
                this.refMap = refMap;
                this.Current = e;
                this.Ancestors = l;
            }

            public override FSharpList<FSharpList<EA.Gen.Model.Element>> Invoke(FSharpList<FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v)
            {
                return PathwiseComplexityHelpers.CollectPaths(this.refMap, v, Operators.op_Append<EA.Gen.Model.Element>(FSharpList<EA.Gen.Model.Element>.Cons(this.Current, FSharpList<EA.Gen.Model.Element>.Empty), this.Ancestors), a);
            }
        }

        [Serializable]
        internal sealed class KeyPresenceChecker : FSharpFunc<int, bool>
        {
            public FSharpMap<int, EA.Gen.Model.Element> refMap;

            [DebuggerNonUserCode]
            internal KeyPresenceChecker(FSharpMap<int, EA.Gen.Model.Element> refMap)
            {
                this.refMap = refMap;
            }

            public override bool Invoke(int c)
            {
                return this.refMap.ContainsKey(c);
            }
        }

        [Serializable]
        internal sealed class SequenceFlowEndpointFilter : FSharpFunc<EA.Gen.Model.Connector, bool>
        {
            [DebuggerNonUserCode]
            internal SequenceFlowEndpointFilter()
            {
            }

            public override bool Invoke(EA.Gen.Model.Connector c)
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

        [Serializable]
        internal sealed class SingleMetricQueryWrapper : FSharpFunc<EA.Gen.Model.ObjectMetric, QuerySource<EA.Gen.Model.ObjectMetric, object>>
        {
            [DebuggerNonUserCode]
            internal SingleMetricQueryWrapper()
            {
            }

            public override QuerySource<EA.Gen.Model.ObjectMetric, object> Invoke(EA.Gen.Model.ObjectMetric r)
            {
                IEnumerable<EA.Gen.Model.ObjectMetric> source = SeqModule.Singleton<EA.Gen.Model.ObjectMetric>(r);
                return new QuerySource<EA.Gen.Model.ObjectMetric, object>(source);
            }

            internal static readonly SingleMetricQueryWrapper Instance = new SingleMetricQueryWrapper();
        }

        [Serializable]
        internal sealed class ComplexityMetricFilter : FSharpFunc<EA.Gen.Model.ObjectMetric, bool>
        {
            [DebuggerNonUserCode]
            internal ComplexityMetricFilter()
            {
            }

            /// <summary>
            /// Keeps only metrics whose MetricType is exactly Complexity, compared
            /// case-sensitively.
            /// </summary>
            public override bool Invoke(EA.Gen.Model.ObjectMetric r)
            {
                return string.Equals(r.MetricType, "Complexity");
            }

            internal static readonly ComplexityMetricFilter Instance = new ComplexityMetricFilter();
        }

        [Serializable]
        internal sealed class MetricNameKeyer : FSharpFunc<EA.Gen.Model.ObjectMetric, Tuple<string, EA.Gen.Model.ObjectMetric>>
        {
            [DebuggerNonUserCode]
            internal MetricNameKeyer()
            {
            }

            /// <summary>
            /// Keys a metric by its name. If two metrics share a name, a map built from these pairs
            /// keeps only one of them.
            /// </summary>
            public override Tuple<string, EA.Gen.Model.ObjectMetric> Invoke(EA.Gen.Model.ObjectMetric r)
            {
                return new Tuple<string, EA.Gen.Model.ObjectMetric>(r.Metric, r);
            }

            internal static readonly MetricNameKeyer Instance = new MetricNameKeyer();
        }

        [Serializable]
        internal sealed class ProblemIssueCreator : FSharpFunc<Tuple<int, EA.Gen.Model.ObjectProblem>, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            public Sparx Database;

            public override Unit Invoke(Tuple<int, EA.Gen.Model.ObjectProblem> tupledArg)
            {
                int id = tupledArg.Item1;
                EA.Gen.Model.ObjectProblem problem = tupledArg.Item2;
                // An issue is created only when the id has no problem paired with it. Ids that
                // already have a problem are skipped.
                if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<EA.Gen.Model.ObjectProblem>(problem, null))
                {
                    this.@this.createIssue(id, this.Database);
                    return null;
                }
                return null;
            }
        }

        [Serializable]
        internal sealed class DigitPresenceAccumulator : OptimizedClosures.FSharpFunc<bool, char, bool>
        {
            [DebuggerNonUserCode]
            internal DigitPresenceAccumulator()
            {
            }

            /// <summary>
            /// Once a digit has been seen, the flag stays true and later chars are not tested. An
            /// empty sequence stays at the seed value.
            /// </summary>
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

        [Serializable]
        internal sealed class DiagramArrayMeasurer : FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> Measure;

            [DebuggerNonUserCode]
            internal DiagramArrayMeasurer(FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> clo1)
            {
                this.Measure = clo1;
            }

            /// <summary>
            /// The array is passed straight through as a sequence of diagrams.
            /// </summary>
            public override Tuple<int, int, int> Invoke(EA.Gen.Model.Diagram[] arg10)
            {
                return this.Measure.Invoke(arg10);
            }
        }

        [Serializable]
        internal sealed class PathMeasurerFactory : FSharpFunc<EA.Gen.Model.Element, FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            /// <summary>
            /// Binds the element first, so one measurer can be applied to the diagram array later.
            /// </summary>
            public override FSharpFunc<EA.Gen.Model.Diagram[], Tuple<int, int, int>> Invoke(EA.Gen.Model.Element arg00)
            {
                FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>> clo = PathwiseComplexityHelpers.CreatePathComplexityCalculator(this.@this, arg00);
                return new DiagramArrayMeasurer(clo);
            }
        }

        [Serializable]
        internal sealed class PathCountIncrementer : OptimizedClosures.FSharpFunc<int, IEnumerable<EA.Gen.Model.Element>, int>
        {
            [DebuggerNonUserCode]
            internal PathCountIncrementer()
            {
            }

            /// <summary>
            /// Counts paths without looking at their contents.
            /// </summary>
            public override int Invoke(int a, IEnumerable<EA.Gen.Model.Element> y)
            {
                return a + 1;
            }

            internal static readonly PathCountIncrementer Instance = new PathCountIncrementer();
        }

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

            /// <summary>
            /// Example: starting from (0, 0), path lengths 3, 5, 2 give (5, 10).
            /// </summary>
            public override Tuple<int, int> Invoke(int y)
            {
                return new Tuple<int, int>(y > this.MaxSoFar ? y : this.MaxSoFar, this.SumSoFar + y);
            }
        }

        [Serializable]
        internal sealed class RunningMaxSumFactory : FSharpFunc<Tuple<int, int>, FSharpFunc<int, Tuple<int, int>>>
        {
            [DebuggerNonUserCode]
            internal RunningMaxSumFactory()
            {
            }

            public override FSharpFunc<int, Tuple<int, int>> Invoke(Tuple<int, int> tupledArg)
            {
                int m = tupledArg.Item1;
                int t = tupledArg.Item2;
                return new RunningMaxSum(m, t);
            }

            internal static readonly RunningMaxSumFactory Instance = new RunningMaxSumFactory();
        }

        [Serializable]
        internal sealed class ElementSequenceCounter : FSharpFunc<IEnumerable<EA.Gen.Model.Element>, int>
        {
            [DebuggerNonUserCode]
            internal ElementSequenceCounter()
            {
            }

            public override int Invoke(IEnumerable<EA.Gen.Model.Element> i)
            {
                return PathwiseComplexityHelpers.CountItems<EA.Gen.Model.Element>(i);
            }

            internal static readonly ElementSequenceCounter Instance = new ElementSequenceCounter();
        }

        [Serializable]
        internal sealed partial class PathComplexityCalculator : FSharpFunc<IEnumerable<EA.Gen.Model.Diagram>, Tuple<int, int, int>>
        {
            public EA.Gen.Model.Element Start;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            internal PathComplexityCalculator(EA.Gen.Model.Element start, DBPathwiseComplexity @this)
            {
                this.Start = start;
                this.@this = @this;
            }

            /// <summary>
            /// Returns three values: the number of paths, the element count of the longest path,
            /// and the element count summed over all paths. No paths give (0, 0, 0), because the
            /// maximum starts at 0. The path sequence is enumerated twice, once per fold.
            /// </summary>
            public override Tuple<int, int, int> Invoke(IEnumerable<EA.Gen.Model.Diagram> d)
            {
                IEnumerable<IEnumerable<EA.Gen.Model.Element>> source = this.@this.findPaths(this.Start, d);
                int num = SeqModule.Fold<IEnumerable<EA.Gen.Model.Element>, int>(PathCountIncrementer.Instance, 0, source);
                Tuple<int, int> acc = SeqModule.Fold<int, Tuple<int, int>>(RunningMaxSumFactory.Instance, new Tuple<int, int>(0, 0), SeqModule.Map<IEnumerable<EA.Gen.Model.Element>, int>(ElementSequenceCounter.Instance, source));
                return new Tuple<int, int, int>(num, acc.Item1, acc.Item2);
            }
        }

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

        [Serializable]
        internal sealed class ElementMeasurer : FSharpFunc<EA.Gen.Model.Element, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DBPathwiseComplexity @this;

            public Sparx Database;

            public override Unit Invoke(EA.Gen.Model.Element i)
            {
                this.@this.measure(i, this.Database);
                return null;
            }
        }

        [Serializable]
        internal sealed class WeightSumAccumulator : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            [DebuggerNonUserCode]
            internal WeightSumAccumulator()
            {
            }

            /// <summary>
            /// Sums only the weights and ignores the id.
            /// </summary>
            public override double Invoke(double a, Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                double y = tupledArg.Item2;
                return a + y;
            }

            internal static readonly WeightSumAccumulator Instance = new WeightSumAccumulator();
        }

        [Serializable]
        internal sealed class VarianceAccumulator : OptimizedClosures.FSharpFunc<double, Tuple<int, double>, double>
        {
            public double Average;

            [DebuggerNonUserCode]
            internal VarianceAccumulator(double avg)
            {
                this.Average = avg;
            }

            /// <summary>
            /// Adds the squared distance from the average, without dividing by the count. Example:
            /// with average 2, the values 1 and 3 give 1 + 1 = 2.
            /// </summary>
            public override double Invoke(double a, Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                double curTagInt = tupledArg.Item2;
                return a + Math.Pow(curTagInt - this.Average, 2);
            }
        }

        [Serializable]
        internal sealed class TaggedPropertyPresenceTest : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag;

            [DebuggerNonUserCode]
            internal TaggedPropertyPresenceTest(FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }

            /// <summary>
            /// Keeps pairs whose id has an entry in the tag map. The weight is not looked at.
            /// </summary>
            public override bool Invoke(Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                double y = tupledArg.Item2;
                return this.curTag.ContainsKey(id);
            }
        }

        [Serializable]
        internal sealed class TaggedPropertyAbsenceTest : FSharpFunc<Tuple<int, double>, bool>
        {
            public FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag;

            [DebuggerNonUserCode]
            internal TaggedPropertyAbsenceTest(FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }

            /// <summary>
            /// The complement of TaggedPropertyPresenceTest: keeps pairs whose id has no tag entry.
            /// </summary>
            public override bool Invoke(Tuple<int, double> tupledArg)
            {
                int id = tupledArg.Item1;
                double y = tupledArg.Item2;
                return this.curTag.ContainsKey(id) == false;
            }
        }
    }
}
