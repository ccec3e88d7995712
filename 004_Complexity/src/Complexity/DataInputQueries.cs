/*
 * Provides function objects and fold helpers for the F# list and sequence calls made by
 * DataInputValidation. The bool folders keep returning true once found is set, but the fold still
 * visits every remaining item. The filters test a connector's type and stereotype, or an element's
 * object type. Other classes hold an element and the validation instance and call its findTarget,
 * createProblem or problemName. The classes that hold no state expose one shared static Instance.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using EA.Gen.Model;

namespace Complexity
{
  internal static partial class DataInputQueries
  {
    /// <summary>
    /// The fold starts from false. For i = 3 and the list [1; 3; 5], the accumulator turns true at
    /// 3 and stays true, so the result is true. An empty list gives false.
    /// </summary>
    internal static bool ListContains<T> (T i, FSharpList<T> l)
    {
      return ListModule.Fold(new EqualityFolder<T>(i), false, l);
    }

    /// <summary>
    /// The result is true when any problem recorded on t has the name that problemName builds for e
    /// and t; a t with no problems gives false.
    /// </summary>
    internal static bool HasProblem(EA.Gen.Hub.Script.DataInputValidation @this, Element e, Element t)
    {
      return SeqModule.Fold(new ProblemMatchFolder(e, t, @this), false, t.Problems);
    }


    [Serializable]
    internal sealed class TargetSearchFolder : OptimizedClosures.FSharpFunc<bool, Element, bool>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;
      public Element start;
      public Element target;
      public FSharpList<int> path;

      /// <summary>
      /// Once a target has been found, each later element returns true without searching again.
      /// </summary>
      public override bool Invoke(bool found, Element element)
      {
        if (found)
        {
          return found;
        }

        // The search goes on from element, with start's object type. The path passed down is
        // start's Id put in front of the existing path, so for an Id of 7 and the path [2; 4] it
        // becomes [7; 2; 4].
        return this.@this.findTarget(element, target, start.ObjectType, Operators.op_Append(FSharpList<int>.Cons(start.Id, FSharpList<int>.Empty), path));
      }
    }

    [Serializable]
    internal sealed class DataOutputConnectorFilter : FSharpFunc<Connector, bool>
    {
      [DebuggerNonUserCode]
      internal DataOutputConnectorFilter()
      {
      }

      public override bool Invoke(Connector i)
      {

        // Only a Dependency connector with the DataOutputAssociation stereotype passes. The static
        // string.Equals is ordinal and case-sensitive, so a null type or stereotype fails.
        if (string.Equals(i.ConnectorType, "Dependency"))
        {
           return string.Equals(i.Stereotype, "DataOutputAssociation");
        }

        return false;
      }

      internal static readonly DataOutputConnectorFilter Instance;

      static DataOutputConnectorFilter()
      {
        Instance = new DataOutputConnectorFilter();
      }
    }

    [Serializable]
    internal sealed class ControlFlowConnectorFilter : FSharpFunc<Connector, bool>
    {
      [DebuggerNonUserCode]
      internal ControlFlowConnectorFilter()
      {
      }

      public override bool Invoke(Connector i)
      {
        // Only connectors whose type is exactly ControlFlow pass, compared ordinally.
        return string.Equals(i.ConnectorType, "ControlFlow");
      }

      internal static readonly ControlFlowConnectorFilter Instance;

      static ControlFlowConnectorFilter()
      {
        Instance = new ControlFlowConnectorFilter();
      }
    }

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

        // F# generic equality is used here, not reference equality, so values are compared by
        // their Equals.
        return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(item, i);
      }
    }

    [Serializable]
    internal sealed class UnreportedFilter : FSharpFunc<Element, bool>
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public Element e;

      public override bool Invoke(Element t)
      {
        // Keeps t only when no problem has been recorded yet for the pair e and t.
        return !HasProblem(this.@this, e, t);
      }
    }

    [Serializable]
    internal sealed class ReadWriteFilter : FSharpFunc<Element, bool>
    {
      [DebuggerNonUserCode]
      internal ReadWriteFilter()
      {
      }

      public override bool Invoke(Element t)
      {
        // Keeps only elements whose object type is exactly Artifact.
        return string.Equals(t.ObjectType, "Artifact");
      }

      internal static readonly ReadWriteFilter Instance;

      static ReadWriteFilter()
      {
        Instance = new ReadWriteFilter();
      }
    }

    [Serializable]
    internal sealed class ConnectorElementMapper : FSharpFunc<Connector, Element>
    {
      [DebuggerNonUserCode]
      internal ConnectorElementMapper()
      {
      }

      public override Element Invoke(Connector c)
      {
        // Each connector maps to its start element, and its end element is ignored.
        return c.StartElement;
      }

      internal static readonly ConnectorElementMapper Instance;

      static ConnectorElementMapper()
      {
        Instance = new ConnectorElementMapper();
      }
    }

    [Serializable]
    internal sealed class ProblemReporter : FSharpFunc<Element, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public Element e;

      public Sparx db;

      public override Unit Invoke(Element t)
      {
        // This records a problem for e and t through db.
        this.@this.createProblem(e, t, db);
        // F# represents the unit value as null, so returning null is the unit result.
        return null;
      }
    }

    [Serializable]
    internal sealed class PriorWriteFilter : FSharpFunc<Element, bool>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      public Element e;

      public override bool Invoke(Element t)
      {
        // Keeps t only when findTarget, called with a null object type and an empty path, does not
        // reach t from e.
        return !this.@this.findTarget(e, t, null, FSharpList<int>.Empty);
      }
    }


    [Serializable]
    internal sealed partial class ProblemMatchFolder : OptimizedClosures.FSharpFunc<bool, ObjectProblem, bool>
    {

      public Element e;

      public Element t;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public EA.Gen.Hub.Script.DataInputValidation @this;

      internal ProblemMatchFolder(Element e, Element t, EA.Gen.Hub.Script.DataInputValidation @this)
      {
        this.e = e;
        this.t = t;
        this.@this = @this;
      }

      public override bool Invoke(bool found, ObjectProblem problem)
      {
        if (found)
        {
          return found;
        }

        // Compares the stored problem name, ordinally, with the name problemName builds for e and
        // t.
        return string.Equals(problem.Problem, this.@this.problemName(e, t));
      }
    }
  }
}
