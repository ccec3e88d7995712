using System;
using System.Collections.Generic;
using System.Linq;
using Quartz;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using EA.Gen.Model;
using System.Data.Entity;

namespace Complexity
{
    internal static partial class PathAnalysis
    {
        internal static FSharpList<Element> GetDiagramElements(EA.Gen.Model.Diagram d)
        {
            PathAnalysis.IsNotNullElement b = PathAnalysis.IsNotNullElement.Instance;
            System.Collections.Generic.ICollection<EA.Gen.Model.DiagramObject> a = d.Elements;
            // Diagram objects whose Element is null are dropped, so the list holds only real model
            // elements. An empty diagram gives an empty list.
            return Microsoft.FSharp.Collections.SeqModule.ToList<EA.Gen.Model.Element>(Microsoft.FSharp.Collections.SeqModule.Filter<EA.Gen.Model.Element>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>)b, Microsoft.FSharp.Collections.SeqModule.Map<EA.Gen.Model.DiagramObject, EA.Gen.Model.Element>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.DiagramObject, EA.Gen.Model.Element>)PathAnalysis.SelectElement.Instance, (System.Collections.Generic.IEnumerable<EA.Gen.Model.DiagramObject>)a)));
        }
        /// <summary>
        /// Decides whether the walk has come back to e through a loop it has already gone round. l
        /// holds the ancestors of e, newest first. Start and end events are ignored. The remaining
        /// ancestors are split into segments, each running from one occurrence of e up to the next.
        /// The result is the sum of (matches - 1) over those segments, where matches is how many
        /// segments are identical to that one. So it is above zero only when the same loop body
        /// appears twice. Example: e has id 5 and l has ids [3,5]. The segments are [5,3] and [5],
        /// so the result is 0 and a first pass round the loop is allowed. With l = [3,5,3] the
        /// segments are [5,3] and [5,3], and the result is (2-1)+(2-1) = 2.
        /// </summary>
        internal static int CountCycles(EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l)
        {
            FSharpList<EA.Gen.Model.Element> a = FSharpList<EA.Gen.Model.Element>.Empty;
            // An empty ancestor list cannot contain a loop. Returning early here also skips the
            // fold below.
            if (l.Equals((object)a, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer))
            {
                return 0;
            }
            int b = e.Id;
            // The fold state starts with a single segment holding only e's id. Because of this,
            // the list of segments is never empty, and the Head and Tail calls below cannot fail.
            Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> c = Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Cons(Microsoft.FSharp.Collections.FSharpList<int>.Cons(b, Microsoft.FSharp.Collections.FSharpList<int>.Empty), Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Empty);
            Microsoft.FSharp.Collections.FSharpList<int> d = Microsoft.FSharp.Collections.FSharpList<int>.Empty;
            System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>> g = new System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>(c, d);
            System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>> h = Microsoft.FSharp.Collections.ListModule.Fold<EA.Gen.Model.Element, System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>>((Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>>>)new PathAnalysis.CreatePathState(b), g, Microsoft.FSharp.Collections.ListModule.Filter<EA.Gen.Model.Element>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>)PathAnalysis.IsNotStartOrEnd.Instance, l));
            Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> i = Microsoft.FSharp.Collections.ListModule.Reverse<Microsoft.FSharp.Collections.FSharpList<int>>(h.Item1);
            // Ids collected after the last occurrence of e are still only in h.Item2. They are
            // added to the oldest segment so that no ancestor is left out of the comparison.
            Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> m = Microsoft.FSharp.Core.Operators.op_Append<Microsoft.FSharp.Collections.FSharpList<int>>(Microsoft.FSharp.Collections.ListModule.Tail<Microsoft.FSharp.Collections.FSharpList<int>>(i), Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Cons(Microsoft.FSharp.Core.Operators.op_Append<int>(Microsoft.FSharp.Collections.ListModule.Head<Microsoft.FSharp.Collections.FSharpList<int>>(i), h.Item2), Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Empty));
            // SumMinusOne subtracts one for each segment's match with itself. A set of
            // all-distinct segments therefore sums to exactly 0.
            return Microsoft.FSharp.Collections.ListModule.Fold<int, int>((Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<int, int>>)PathAnalysis.SumMinusOne.Instance, 0, Microsoft.FSharp.Collections.ListModule.Map<Microsoft.FSharp.Collections.FSharpList<int>, int>((Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<int>, int>)new PathAnalysis.CountSetsContaining(m), m));
        }
        /// <summary>
        /// Depth-first enumeration of every route from e to an EndEvent along sequence flows. The
        /// accumulated routes in paths are returned with the new ones in front. l holds the
        /// elements already walked on this route, newest first. Each finished route is stored
        /// end-first: the EndEvent comes first and the starting element last. Recursion depth grows
        /// with the route length.
        /// </summary>
        internal static FSharpList<FSharpList<Element>> FindPaths(FSharpMap<int, Element> refMap, Element e, FSharpList<EA.Gen.Model.Element> l, FSharpList<FSharpList<EA.Gen.Model.Element>> paths)
        {
            int a = Microsoft.FSharp.Collections.ListModule.Filter<EA.Gen.Model.Element>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>)new PathAnalysis.HasSameId(e), l).Length;
            // An element may be revisited, but the branch is cut once the same loop would repeat.
            // Cutting discards the partial route entirely, with no entry added to paths. Without
            // this check, any cycle in the diagram would recurse without end.
            if (a >= 1 && CountCycles(e, l) > 0)
            {
                return paths;
            }
            // The stereotype comparison is ordinal and case-sensitive. A null stereotype never
            // matches.
            if (string.Equals(e.Stereotype, "EndEvent"))
            {
                // The EndEvent is put in front of its ancestors, and the finished route is placed
                // ahead of the routes found earlier. An EndEvent with outgoing flows still ends
                // the route here, and those flows are never followed.
                return Microsoft.FSharp.Core.Operators.op_Append<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>(Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>.Cons(Microsoft.FSharp.Core.Operators.op_Append<EA.Gen.Model.Element>(Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>.Cons(e, Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>.Empty), l), Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>.Empty), paths);
            }
            else
            {
                // Each successor is explored with e added to the front of the ancestor list. The
                // routes found so far are threaded through the fold.
                PathAnalysis.PathExpander t = new PathAnalysis.PathExpander(refMap, e, l);
                Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> u = paths;
                PathAnalysis.ContainsElementId v = new PathAnalysis.ContainsElementId(refMap);
                PathAnalysis.IsSequenceFlow w = PathAnalysis.IsSequenceFlow.Instance;
                int[] b;
                EA.Gen.Model.Connector[] c;
                System.Collections.Generic.ICollection<EA.Gen.Model.Connector> d = e.StartConnectors;
                // Only ControlFlow connectors with the SequenceFlow stereotype and a target id are
                // followed. Other connectors leaving e are ignored.
                c = Microsoft.FSharp.Collections.ArrayModule.Filter<EA.Gen.Model.Connector>((Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Connector, bool>)w, Microsoft.FSharp.Collections.SeqModule.ToArray<EA.Gen.Model.Connector>((System.Collections.Generic.IEnumerable<EA.Gen.Model.Connector>)d));
                if (c == null)
                {
                    throw new System.ArgumentNullException("array");
                }
                int[] g = new int[c.Length];
                Microsoft.FSharp.Core.FSharpFunc<int, bool> h = v;
                Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> i = u;
                Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>>> m = t;
                int n = 0;
                EA.Gen.Model.Connector p;
                System.Nullable<int> r;
                // EndElementId.Value cannot throw here, because IsSequenceFlow already required
                // HasValue.
                for (; n < g.Length; n = n + 1)
                {
                    int[] x = g;
                    int y = n;
                    p = c[n];
                    r = p.EndElementId;
                    x[y] = r.Value;
                }
                Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>>> ag = m;
                Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> ai = i;
                // Targets outside refMap are skipped. This keeps the walk inside the analysed
                // diagrams, and it also keeps the refMap indexer below from throwing on a missing
                // key.
                b = Microsoft.FSharp.Collections.ArrayModule.Filter<int>(h, g);
                if (b == null)
                {
                    throw new System.ArgumentNullException("array");
                }
                EA.Gen.Model.Element[] s = new EA.Gen.Model.Element[b.Length];
                i = ai;
                m = ag;
                n = 0;
                for (; n < s.Length; n = n + 1)
                {
                    s[n] = refMap[b[n]];
                }
                // An element with no followable successors adds no route. A dead end that is not
                // an EndEvent therefore contributes nothing.
                return Microsoft.FSharp.Collections.ArrayModule.Fold<EA.Gen.Model.Element, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>>(m, i, s);
            }
        }
        /// <summary>
        /// Returns the Complexity metric called name, taken from set when it is already there.
        /// Otherwise a new metric is created and attached to e.Metrics. The map passed in is not
        /// updated here, so a second call with the same name and the same map adds another metric.
        /// </summary>
        internal static EA.Gen.Model.ObjectMetric GetOrAddComplexityMetric(Element e, FSharpMap<string, ObjectMetric> set, string name)
        {
            Microsoft.FSharp.Core.FSharpOption<EA.Gen.Model.ObjectMetric> a = set.TryFind(name);
            if ((object)a != null)
            {
                return a.Value;
            }
            EA.Gen.Model.ObjectMetric b = new EA.Gen.Model.ObjectMetric();
            b.Metric = name;
            b.MetricType = "Complexity";
            e.Metrics.Add(b);
            return b;
        }
        /// <summary>
        /// Builds a function that measures the routes starting at e over a group of diagrams. The
        /// function returns (route count, longest route length, total length of all routes).
        /// </summary>
        internal static Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<Diagram>, System.Tuple<int, int, int>> BuildElementMeasure(EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this, Element e)
        {
            EA.Gen.Hub.Script.BlackBoxPathwiseComplexity a = @this;
            return new PathAnalysis.MeasureElementPaths(e, a);
        }
        /// <summary>
        /// Counts by full enumeration, so a lazy sequence is evaluated once here.
        /// </summary>
        internal static int CountItems<a>(System.Collections.Generic.IEnumerable<a> l)
        {
            return Microsoft.FSharp.Collections.SeqModule.Fold<a, int>(PathAnalysis.CountEach<a>.Instance, 0, l);
        }
        /// <summary>
        /// Both bounds count as Normal. Example: with low 2 and high 5, the value 5 is Normal, 5.1
        /// is High, 2 is Normal and 1.9 is Low. A NaN value fails both tests and is rated Normal.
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
        /// Fold step that puts a diagram's elements in front of the accumulator. Elements from
        /// later diagrams come first, and an element shown on several diagrams appears once per
        /// diagram.
        /// </summary>
        [Serializable]
        internal sealed class AppendDiagramElements : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>, EA.Gen.Model.Diagram, Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AppendDiagramElements()
            {
            }
            public override Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element> Invoke(Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element> a, EA.Gen.Model.Diagram y)
            {
                return Microsoft.FSharp.Core.Operators.op_Append<EA.Gen.Model.Element>(PathAnalysis.GetDiagramElements(y), a);
            }
            internal static readonly PathAnalysis.AppendDiagramElements Instance = new PathAnalysis.AppendDiagramElements();
        }

        /// <summary>
        /// Pairs an element with its Id so that elements can be looked up by id.
        /// </summary>
        [Serializable]
        internal sealed class ToIdElementPair : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, System.Tuple<int, EA.Gen.Model.Element>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ToIdElementPair()
            {
            }
            public override System.Tuple<int, EA.Gen.Model.Element> Invoke(EA.Gen.Model.Element i)
            {
                return new System.Tuple<int, EA.Gen.Model.Element>(i.Id, i);
            }
            internal static readonly PathAnalysis.ToIdElementPair Instance = new PathAnalysis.ToIdElementPair();
        }

        /// <summary>
        /// Ordinal, case-sensitive stereotype test, in the same way as the EndEvent checks.
        /// </summary>
        [Serializable]
        internal sealed class IsStartEvent : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsStartEvent()
            {
            }
            public override bool Invoke(EA.Gen.Model.Element i)
            {
                return string.Equals(i.Stereotype, "StartEvent");
            }
            internal static readonly PathAnalysis.IsStartEvent Instance = new PathAnalysis.IsStartEvent();
        }

        /// <summary>
        /// Fold step that starts a fresh route search from v with no ancestors. The routes found
        /// are added to those already gathered.
        /// </summary>
        [Serializable]
        internal sealed class PathFinder : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>>
        {
            public Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PathFinder(Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap)
            {
                this.refMap = refMap;
            }
            public override Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> Invoke(Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v)
            {
                return PathAnalysis.FindPaths(this.refMap, v, Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>.Empty, a);
            }
        }

        [Serializable]
        internal sealed class ElementsAsEnumerable : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>, System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ElementsAsEnumerable()
            {
            }
            public override System.Collections.Generic.IEnumerable<EA.Gen.Model.Element> Invoke(Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element> i)
            {
                return i;
            }
            internal static readonly PathAnalysis.ElementsAsEnumerable Instance = new PathAnalysis.ElementsAsEnumerable();
        }

        /// <summary>
        /// Uses F# generic equality against null, so it rejects only null references.
        /// </summary>
        [Serializable]
        internal sealed class IsNotNullElement : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsNotNullElement()
            {
            }
            public override bool Invoke(EA.Gen.Model.Element i)
            {
                return !Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<EA.Gen.Model.Element>(i, (EA.Gen.Model.Element)null);
            }
            internal static readonly PathAnalysis.IsNotNullElement Instance = new PathAnalysis.IsNotNullElement();
        }

        [Serializable]
        internal sealed class SelectElement : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.DiagramObject, EA.Gen.Model.Element>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SelectElement()
            {
            }
            public override EA.Gen.Model.Element Invoke(EA.Gen.Model.DiagramObject i)
            {
                return i.Element;
            }
            internal static readonly PathAnalysis.SelectElement Instance = new PathAnalysis.SelectElement();
        }

        /// <summary>
        /// One step of the segment split done by CountCycles. When the element is the watched id,
        /// the pending ids and this id are closed into a new segment, and the pending list is
        /// cleared. Any other id is added to the front of the pending list. Example: with id 5 and
        /// pending [3], meeting 5 adds segment [5,3] and leaves pending empty.
        /// </summary>
        [Serializable]
        internal sealed class ExtendPath : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>>
        {
            public int id;
            public Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> Sets;
            public Microsoft.FSharp.Collections.FSharpList<int> Visited;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ExtendPath(int id, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> h, Microsoft.FSharp.Collections.FSharpList<int> w)
            {
                this.id = id;
                this.Sets = h;
                this.Visited = w;
            }
            public override System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>> Invoke(EA.Gen.Model.Element y)
            {
                if (y.Id == this.id)
                {
                    return new System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>(Microsoft.FSharp.Core.Operators.op_Append<Microsoft.FSharp.Collections.FSharpList<int>>(Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Cons(Microsoft.FSharp.Core.Operators.op_Append<int>(Microsoft.FSharp.Collections.FSharpList<int>.Cons(y.Id, Microsoft.FSharp.Collections.FSharpList<int>.Empty), this.Visited), Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>.Empty), this.Sets), Microsoft.FSharp.Collections.FSharpList<int>.Empty);
                }
                else
                {
                    return new System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>(this.Sets, Microsoft.FSharp.Core.Operators.op_Append<int>(Microsoft.FSharp.Collections.FSharpList<int>.Cons(y.Id, Microsoft.FSharp.Collections.FSharpList<int>.Empty), this.Visited));
                }
            }
        }

        /// <summary>
        /// Unpacks the (segments, pending) fold state into an ExtendPath step for the watched id.
        /// </summary>
        [Serializable]
        internal sealed class CreatePathState : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>>>
        {
            public int id;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CreatePathState(int id)
            {
                this.id = id;
            }
            public override Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>>> Invoke(System.Tuple<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>>, Microsoft.FSharp.Collections.FSharpList<int>> tupledArg)
            {
                Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> a = tupledArg.Item1;
                Microsoft.FSharp.Collections.FSharpList<int> b = tupledArg.Item2;
                return new PathAnalysis.ExtendPath(this.id, a, b);
            }
        }

        /// <summary>
        /// Start and end events are left out of loop detection, so they never split or lengthen a
        /// segment.
        /// </summary>
        [Serializable]
        internal sealed class IsNotStartOrEnd : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsNotStartOrEnd()
            {
            }
            public override bool Invoke(EA.Gen.Model.Element i)
            {
                if (!string.Equals(i.Stereotype, "StartEvent"))
                {
                    return !string.Equals(i.Stereotype, "EndEvent");
                }
                return false;
            }
            internal static readonly PathAnalysis.IsNotStartOrEnd Instance = new PathAnalysis.IsNotStartOrEnd();
        }

        /// <summary>
        /// Fold step that adds a count but removes one. Over counts [1,1] it gives 0, and over
        /// [2,2] it gives 2.
        /// </summary>
        [Serializable]
        internal sealed class SumMinusOne : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, int, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SumMinusOne()
            {
            }
            public override int Invoke(int e, int y)
            {
                return e + y - 1;
            }
            internal static readonly PathAnalysis.SumMinusOne Instance = new PathAnalysis.SumMinusOne();
        }
        /// <summary>
        /// Counts segments equal to Path. F# structural equality compares element by element and in
        /// order, so [5,3] and [3,5] differ.
        /// </summary>
        [Serializable]
        internal sealed class CountMatchingPath : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<int>, int>
        {
            public Microsoft.FSharp.Collections.FSharpList<int> Path;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CountMatchingPath(Microsoft.FSharp.Collections.FSharpList<int> i)
            {
                this.Path = i;
            }

            public override int Invoke(int x, Microsoft.FSharp.Collections.FSharpList<int> y)
            {
                if (this.Path.Equals((object)y, Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer))
                {
                    return x + 1;
                }
                return x;
            }
        }
        /// <summary>
        /// Gives how many of the held segments equal the one passed in. The total always includes
        /// the segment itself when it is taken from the same list.
        /// </summary>
        [Serializable]
        internal sealed class CountSetsContaining : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<int>, int>
        {
            public Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> sets;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CountSetsContaining(Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<int>> sets)
            {
                this.sets = sets;
            }
            public override int Invoke(Microsoft.FSharp.Collections.FSharpList<int> i)
            {
                return Microsoft.FSharp.Collections.ListModule.Fold<Microsoft.FSharp.Collections.FSharpList<int>, int>((Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<int>, int>>)new PathAnalysis.CountMatchingPath(i), 0, this.sets);
            }
        }

        /// <summary>
        /// Matches by Id, not by reference, so two Element objects that share an id count as the
        /// same element.
        /// </summary>
        [Serializable]
        internal sealed class HasSameId : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, bool>
        {
            public EA.Gen.Model.Element Target;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HasSameId(EA.Gen.Model.Element e)
            {
                this.Target = e;
            }
            public override bool Invoke(EA.Gen.Model.Element i)
            {
                return i.Id == this.Target.Id;
            }
        }
        /// <summary>
        /// Fold step used by FindPaths for one successor v. The current element is prepended to the
        /// ancestors before recursing.
        /// </summary>
        [Serializable]
        internal sealed class PathExpander : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>, EA.Gen.Model.Element, Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>>>
        {
            public Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap;
            public EA.Gen.Model.Element Element;
            public FSharpList<EA.Gen.Model.Element> Parents;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PathExpander(Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap, EA.Gen.Model.Element e, FSharpList<EA.Gen.Model.Element> l)
            {
                this.refMap = refMap;
                this.Element = e;
                this.Parents = l;
            }
            public override Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> Invoke(Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>> a, EA.Gen.Model.Element v)
            {
                return PathAnalysis.FindPaths(this.refMap, v, Microsoft.FSharp.Core.Operators.op_Append<EA.Gen.Model.Element>(Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>.Cons(this.Element, Microsoft.FSharp.Collections.FSharpList<EA.Gen.Model.Element>.Empty), this.Parents), a);
            }
        }
        /// <summary>
        /// Membership test on the id map, used to keep the walk within the known elements.
        /// </summary>
        [Serializable]
        internal sealed class ContainsElementId : Microsoft.FSharp.Core.FSharpFunc<int, bool>
        {
            public Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ContainsElementId(Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.Element> refMap)
            {
                this.refMap = refMap;
            }
            public override bool Invoke(int c)
            {
                return this.refMap.ContainsKey(c);
            }
        }
        /// <summary>
        /// All three conditions are needed. A flow without a target id is rejected here, so later
        /// code can read EndElementId.Value without checking.
        /// </summary>
        [Serializable]
        internal sealed class IsSequenceFlow : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Connector, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsSequenceFlow()
            {
            }

            public override bool Invoke(EA.Gen.Model.Connector c)
            {
                if (string.Equals(c.ConnectorType, "ControlFlow") && string.Equals(c.Stereotype, "SequenceFlow"))
                {
                    int? a = c.EndElementId;
                    return a.HasValue;
                }
                return false;
            }
            internal static readonly PathAnalysis.IsSequenceFlow Instance = new PathAnalysis.IsSequenceFlow();
        }
        /// <summary>
        /// Wraps a single metric as a one-item query source.
        /// </summary>
        [Serializable]
        internal sealed class WrapMetricAsQuery : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.ObjectMetric, Microsoft.FSharp.Linq.QuerySource<EA.Gen.Model.ObjectMetric, object>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WrapMetricAsQuery()
            {
            }

            public override Microsoft.FSharp.Linq.QuerySource<EA.Gen.Model.ObjectMetric, object> Invoke(EA.Gen.Model.ObjectMetric r)
            {
                return new Microsoft.FSharp.Linq.QuerySource<EA.Gen.Model.ObjectMetric, object>(Microsoft.FSharp.Collections.SeqModule.Singleton<EA.Gen.Model.ObjectMetric>(r));
            }
            internal static readonly PathAnalysis.WrapMetricAsQuery Instance = new PathAnalysis.WrapMetricAsQuery();
        }
        /// <summary>
        /// Matches the MetricType given by GetOrAddComplexityMetric. The comparison is exact and
        /// case-sensitive.
        /// </summary>
        [Serializable]
        internal sealed class IsComplexityMetric : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.ObjectMetric, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsComplexityMetric()
            {
            }

            public override bool Invoke(EA.Gen.Model.ObjectMetric r)
            {
                return string.Equals(r.MetricType, "Complexity");
            }
            internal static readonly PathAnalysis.IsComplexityMetric Instance = new PathAnalysis.IsComplexityMetric();
        }
        /// <summary>
        /// Keys a metric by its name. If two metrics share a name, which one is kept depends on how
        /// the pairs are collected.
        /// </summary>
        [Serializable]
        internal sealed class MetricByName : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.ObjectMetric, System.Tuple<string, EA.Gen.Model.ObjectMetric>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal MetricByName()
            {
            }

            public override System.Tuple<string, EA.Gen.Model.ObjectMetric> Invoke(EA.Gen.Model.ObjectMetric r)
            {
                return new System.Tuple<string, EA.Gen.Model.ObjectMetric>(r.Metric, r);
            }
            internal static readonly PathAnalysis.MetricByName Instance = new PathAnalysis.MetricByName();
        }
        /// <summary>
        /// An issue is created only when the element has no existing problem (the problem is null).
        /// An element that already has one is left alone.
        /// </summary>
        [Serializable]
        internal sealed class CreateIssueForProblem : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, EA.Gen.Model.ObjectProblem>, Microsoft.FSharp.Core.Unit>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public EA.Gen.Model.Sparx db;
            public override Microsoft.FSharp.Core.Unit Invoke(System.Tuple<int, EA.Gen.Model.ObjectProblem> tupledArg)
            {
                int a = tupledArg.Item1;
                EA.Gen.Model.ObjectProblem b = tupledArg.Item2;
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<EA.Gen.Model.ObjectProblem>(b, (EA.Gen.Model.ObjectProblem)null))
                {
                    this.@this.createIssue(a, this.db);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Fold step that becomes true at the first digit and then stays true. The overall result
        /// is whether the text has any digit, and an empty text gives false.
        /// </summary>
        [Serializable]
        internal sealed class AccumulateDigit : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<bool, char, bool>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
            internal static readonly PathAnalysis.AccumulateDigit Instance = new PathAnalysis.AccumulateDigit();
        }

        /// <summary>
        /// Adapts an array of diagrams to the sequence-based measure. The array is passed on as it
        /// is.
        /// </summary>
        [Serializable]
        internal sealed class MeasureDiagramArray : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Diagram[], System.Tuple<int, int, int>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<Diagram>, System.Tuple<int, int, int>> Inner;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal MeasureDiagramArray(Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<EA.Gen.Model.Diagram>, System.Tuple<int, int, int>> clo1)
            {
                this.Inner = clo1;
            }

            public override Tuple<int, int, int> Invoke(EA.Gen.Model.Diagram[] arg10)
            {
                return this.Inner.Invoke(arg10);
            }
        }

        /// <summary>
        /// Curried form: taking an element gives the measure over a diagram array for that element.
        /// </summary>
        [Serializable]
        internal sealed class MeasureElement : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Diagram[], System.Tuple<int, int, int>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public override FSharpFunc<Diagram[], Tuple<int, int, int>> Invoke(Element arg00)
            {
                Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<Diagram>, System.Tuple<int, int, int>> a = PathAnalysis.BuildElementMeasure(this.@this, arg00);
                return new PathAnalysis.MeasureDiagramArray(a);
            }
        }

        /// <summary>
        /// Counts routes and ignores their contents.
        /// </summary>
        [Serializable]
        internal sealed class IncrementCount : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IncrementCount()
            {
            }

            public override int Invoke(int a, System.Collections.Generic.IEnumerable<EA.Gen.Model.Element> y)
            {
                return a + 1;
            }
            internal static readonly PathAnalysis.IncrementCount Instance = new PathAnalysis.IncrementCount();
        }

        /// <summary>
        /// Fold step that keeps (longest length, total length). Example: from state (3,5), adding 4
        /// gives (4,9).
        /// </summary>
        [Serializable]
        internal sealed class RunningMaxSum : Microsoft.FSharp.Core.FSharpFunc<int, System.Tuple<int, int>>
        {
            public int Max;
            public int Total;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RunningMaxSum(int m, int t)
            {
                this.Max = m;
                this.Total = t;
            }
            public override System.Tuple<int, int> Invoke(int y)
            {
                int a;
                if (y > this.Max)
                {
                    a = y;
                }
                else
                {
                    a = this.Max;
                }
                return new System.Tuple<int, int>(a, this.Total + y);
            }
        }

        [Serializable]
        internal sealed class RunningMaxSumFactory : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, int>, Microsoft.FSharp.Core.FSharpFunc<int, System.Tuple<int, int>>>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RunningMaxSumFactory()
            {
            }

            public override FSharpFunc<int, System.Tuple<int, int>> Invoke(System.Tuple<int, int> tupledArg)
            {
                int a = tupledArg.Item1;
                int b = tupledArg.Item2;
                return new PathAnalysis.RunningMaxSum(a, b);
            }
            internal static readonly PathAnalysis.RunningMaxSumFactory Instance = new PathAnalysis.RunningMaxSumFactory();
        }

        /// <summary>
        /// A route's length is its number of elements, with both the start and the end event
        /// counted.
        /// </summary>
        [Serializable]
        internal sealed class CountElements : Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CountElements()
            {
            }

            public override int Invoke(System.Collections.Generic.IEnumerable<EA.Gen.Model.Element> i)
            {
                return PathAnalysis.CountItems<EA.Gen.Model.Element>(i);
            }
            internal static readonly PathAnalysis.CountElements Instance = new PathAnalysis.CountElements();
        }
        [Serializable]
        internal sealed partial class MeasureElementPaths : Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<Diagram>, Tuple<int, int, int>>
        {
            public Element Start;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;

            internal MeasureElementPaths(EA.Gen.Model.Element start, EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this)
            {
                this.Start = start;
                this.@this = @this;
            }
            /// <summary>
            /// The routes are enumerated twice: once to count them and once to measure them. When
            /// there are no routes, the result is (0,0,0), because the maximum starts at 0.
            /// </summary>
            public override System.Tuple<int, int, int> Invoke(System.Collections.Generic.IEnumerable<EA.Gen.Model.Diagram> d)
            {
                System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<Element>> a = this.@this.findPaths(this.Start, d);
                int b = Microsoft.FSharp.Collections.SeqModule.Fold<System.Collections.Generic.IEnumerable<Element>, int>((Microsoft.FSharp.Core.FSharpFunc<int, Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>, int>>)PathAnalysis.IncrementCount.Instance, 0, a);
                System.Tuple<int, int> c = Microsoft.FSharp.Collections.SeqModule.Fold<int, System.Tuple<int, int>>((Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, int>, Microsoft.FSharp.Core.FSharpFunc<int, System.Tuple<int, int>>>)PathAnalysis.RunningMaxSumFactory.Instance, new System.Tuple<int, int>(0, 0), Microsoft.FSharp.Collections.SeqModule.Map<System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>, int>((Microsoft.FSharp.Core.FSharpFunc<System.Collections.Generic.IEnumerable<EA.Gen.Model.Element>, int>)PathAnalysis.CountElements.Instance, a));
                return new System.Tuple<int, int, int>(b, c.Item1, c.Item2);
            }
        }
        [Serializable]
        internal sealed class CountEach<a> : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, a, int>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CountEach()
            {
            }
            public override int Invoke(int b, a y)
            {
                return b + 1;
            }
            internal static readonly PathAnalysis.CountEach<a> Instance = new PathAnalysis.CountEach<a>();
        }

        /// <summary>
        /// Runs measure on one element against the shared db, for use with a side-effecting
        /// iteration.
        /// </summary>
        [Serializable]
        internal sealed class MeasureElementAction : Microsoft.FSharp.Core.FSharpFunc<EA.Gen.Model.Element, Microsoft.FSharp.Core.Unit>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public EA.Gen.Hub.Script.BlackBoxPathwiseComplexity @this;
            public EA.Gen.Model.Sparx db;
            public override Microsoft.FSharp.Core.Unit Invoke(EA.Gen.Model.Element i)
            {
                this.@this.measure(i, this.db);
                return null;
            }
        }

        /// <summary>
        /// Adds the value part of each pair. The int key is ignored.
        /// </summary>
        [Serializable]
        internal sealed class SumWeighted : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<double, System.Tuple<int, double>, double>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SumWeighted()
            {
            }
            public override double Invoke(double a, System.Tuple<int, double> tupledArg)
            {
                int b = tupledArg.Item1;
                double c = tupledArg.Item2;
                return a + c;
            }
            internal static readonly PathAnalysis.SumWeighted Instance = new PathAnalysis.SumWeighted();
        }

        /// <summary>
        /// Sum of squared differences from avg, for computing variance. Example: values 1 and 3
        /// with avg 2 give 1 + 1 = 2.
        /// </summary>
        [Serializable]
        internal sealed class SumSquaredDeviation : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<double, System.Tuple<int, double>, double>
        {
            public double avg;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SumSquaredDeviation(double avg)
            {
                this.avg = avg;
            }
            public override double Invoke(double a, System.Tuple<int, double> tupledArg)
            {
                int b = tupledArg.Item1;
                double c = tupledArg.Item2;
                return a + Math.Pow(c - this.avg, 2.0);
            }
        }

        /// <summary>
        /// Keeps the pairs whose key has a property in curTag. LacksPropertyTag keeps the
        /// complementary set.
        /// </summary>
        [Serializable]
        internal sealed class HasPropertyTag : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HasPropertyTag(Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }
            public override bool Invoke(System.Tuple<int, double> tupledArg)
            {
                int a = tupledArg.Item1;
                double b = tupledArg.Item2;
                return this.curTag.ContainsKey(a);
            }
        }
        [Serializable]
        internal sealed class LacksPropertyTag : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, double>, bool>
        {
            public FSharpMap<int, ObjectProperty> curTag;
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal LacksPropertyTag(Microsoft.FSharp.Collections.FSharpMap<int, EA.Gen.Model.ObjectProperty> curTag)
            {
                this.curTag = curTag;
            }
            public override bool Invoke(System.Tuple<int, double> tupledArg)
            {
                int a = tupledArg.Item1;
                double b = tupledArg.Item2;
                return !this.curTag.ContainsKey(a);
            }
        }
    }
}
