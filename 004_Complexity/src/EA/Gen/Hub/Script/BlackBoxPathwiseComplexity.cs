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
  /// Pathwise complexity of an element's diagrams, following sequence flows from start events.
  /// </summary>
  [Serializable]
  public partial class BlackBoxPathwiseComplexity : IJob, ITriggerScript
  {
    public BlackBoxPathwiseComplexity()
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
        SeqModule.Iterate(new BlackBoxPathwiseComplexityHelpers.MeasureElementAction { @this = this, db = db }, elements);
        ScriptJob.ClassifyPaths(db, elements, BlackBoxPathwiseComplexityHelpers.SumWeighted.Instance, average => new BlackBoxPathwiseComplexityHelpers.SumSquaredDeviation(average), BlackBoxPathwiseComplexityHelpers.ClassifyValue,
          tags => new BlackBoxPathwiseComplexityHelpers.HasPropertyTag(tags), tags => new BlackBoxPathwiseComplexityHelpers.LacksPropertyTag(tags), new BlackBoxPathwiseComplexityHelpers.CreateIssueForProblem { @this = this, db = db });
        db.SaveChanges();
      }
    }

    /// <summary>
    /// The paths from each start event of the diagrams' elements to an end event.
    /// </summary>
    internal IEnumerable<IEnumerable<Element>> findPaths(Element start, IEnumerable<Diagram> diagrams)
    {
      FSharpList<Element> elements = SeqModule.Fold(BlackBoxPathwiseComplexityHelpers.AppendDiagramElements.Instance, FSharpList<Element>.Empty, diagrams);
      FSharpMap<int, Element> refMap = MapModule.OfList(ListModule.Map(BlackBoxPathwiseComplexityHelpers.ToIdElementPair.Instance, elements));
      FSharpList<Element> starts = ListModule.Filter(BlackBoxPathwiseComplexityHelpers.IsStartEvent.Instance, elements);
      FSharpList<FSharpList<Element>> paths = ListModule.Fold(new BlackBoxPathwiseComplexityHelpers.PathFinder(refMap), FSharpList<FSharpList<Element>>.Empty, starts);
      return ListModule.Map(BlackBoxPathwiseComplexityHelpers.ElementsAsEnumerable.Instance, paths);
    }

    /// <summary>
    /// Writes the paths, longest path and total path length over the element's diagrams as its
    /// Complexity metrics.
    /// </summary>
    internal void measure(Element e, Sparx db)
    {
      FSharpMap<string, ObjectMetric> set = MapModule.OfSeq(SeqModule.Map(BlackBoxPathwiseComplexityHelpers.MetricByName.Instance, SeqModule.Filter(BlackBoxPathwiseComplexityHelpers.IsComplexityMetric.Instance, e.Metrics)));
      ScriptJob.WritePaths(BlackBoxPathwiseComplexityHelpers.BuildElementMeasure(this, e).Invoke(ScriptJob.Diagrams(db, e)), name => BlackBoxPathwiseComplexityHelpers.GetOrAddComplexityMetric(e, set, name));
    }

    internal void createIssue(int elementId, Sparx db)
    {
      db.ObjectProblems.Add(ScriptJob.NewPathIssue(elementId));
    }
  }
}
