using System;
using System.Collections.Generic;
using System.Linq;
using Complexity;
using EA.Gen.Hub.Model;
using EA.Gen.Model;
using Microsoft.FSharp.Collections;
using Quartz;

namespace EA.Gen.Hub.Script
{
  /// <summary>
  /// Pathwise complexity of an element's diagrams, following control flows from start events.
  /// </summary>
  [Serializable]
  public partial class PathwiseComplexity : IJob, ITriggerScript
  {
    public PathwiseComplexity()
    {
    }

    public System.Threading.Tasks.Task Execute(IJobExecutionContext context) => ScriptJob.Run(this, context);

    public void ExecuteTrigger(ElementClass elementClass, string repo, string guid) => ScriptJob.MeasureOne(repo, elementClass, guid, measure);

    /// <summary>
    /// Measures every element, classifies the path counts and saves once.
    /// </summary>
    public void ExecuteAll(string repo, bool onlyModified)
    {
      using (Sparx db = ScriptJob.Open(repo))
      {
        Element[] elements = db.Elements.ToArray();
        SeqModule.Iterate(new PathwiseComplexityHelpers.MeasureElementAction { @this = this, Repository = db }, elements);
        ScriptJob.ClassifyPaths(db, elements, PathwiseComplexityHelpers.SumWeightedTuple.Instance, average => new PathwiseComplexityHelpers.VarianceAccumulator(average), PathwiseComplexityHelpers.ClassifyValue,
          tags => new PathwiseComplexityHelpers.TagPresenceFilter(tags), tags => new PathwiseComplexityHelpers.TagAbsenceFilter(tags), new PathwiseComplexityHelpers.IssueCreator { @this = this, Repository = db });
        db.SaveChanges();
      }
    }

    /// <summary>
    /// The paths from each start event of the diagrams' elements to an end event.
    /// </summary>
    internal IEnumerable<IEnumerable<Element>> findPaths(Element start, IEnumerable<Diagram> diagrams)
    {
      FSharpList<Element> elements = SeqModule.Fold(PathwiseComplexityHelpers.AppendDiagramElements.Instance, FSharpList<Element>.Empty, diagrams);
      FSharpMap<int, Element> refMap = MapModule.OfList(ListModule.Map(PathwiseComplexityHelpers.ElementWithId.Instance, elements));
      FSharpList<Element> starts = ListModule.Filter(PathwiseComplexityHelpers.StartEventFilter.Instance, elements);
      FSharpList<FSharpList<Element>> paths = ListModule.Fold(new PathwiseComplexityHelpers.PathExtender(refMap), FSharpList<FSharpList<Element>>.Empty, starts);
      return ListModule.Map(PathwiseComplexityHelpers.ListToSequence.Instance, paths);
    }

    /// <summary>
    /// Writes the paths, longest path and total path length over the element's diagrams as its
    /// Complexity metrics.
    /// </summary>
    internal void measure(Element e, Sparx db)
    {
      FSharpMap<string, ObjectMetric> set = MapModule.OfSeq(SeqModule.Map(PathwiseComplexityHelpers.MetricByNameSelector.Instance, SeqModule.Filter(PathwiseComplexityHelpers.ComplexityMetricFilter.Instance, e.Metrics)));
      ScriptJob.WritePaths(PathwiseComplexityHelpers.CreateMeasure(this, e).Invoke(ScriptJob.Diagrams(db, e)), name => PathwiseComplexityHelpers.GetOrAddComplexityMetric(e, set, name));
    }

    internal void createIssue(int elementId, Sparx db)
    {
      db.ObjectProblems.Add(ScriptJob.NewPathIssue(elementId));
    }
  }
}
