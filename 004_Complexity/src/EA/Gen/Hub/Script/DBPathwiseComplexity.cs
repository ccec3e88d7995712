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
  /// Pathwise complexity of an element's diagrams, following sequence flows from start and intermediate events.
  /// </summary>
  [Serializable]
  public partial class DBPathwiseComplexity : IJob, ITriggerScript
  {
    public DBPathwiseComplexity()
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
        SeqModule.Iterate(new DBPathwiseComplexityHelpers.ElementMeasurer { @this = this, Database = db }, elements);
        ScriptJob.ClassifyPaths(db, elements, DBPathwiseComplexityHelpers.WeightSumAccumulator.Instance, average => new DBPathwiseComplexityHelpers.VarianceAccumulator(average), DBPathwiseComplexityHelpers.ClassifyValue,
          tags => new DBPathwiseComplexityHelpers.TaggedPropertyPresenceTest(tags), tags => new DBPathwiseComplexityHelpers.TaggedPropertyAbsenceTest(tags), new DBPathwiseComplexityHelpers.ProblemIssueCreator { @this = this, Database = db });
        db.SaveChanges();
      }
    }

    /// <summary>
    /// The paths from each start or intermediate event of the diagrams' elements to an end event.
    /// </summary>
    internal IEnumerable<IEnumerable<Element>> findPaths(Element start, IEnumerable<Diagram> diagrams)
    {
      FSharpList<Element> elements = SeqModule.Fold(DBPathwiseComplexityHelpers.DiagramElementAppender.Instance, FSharpList<Element>.Empty, diagrams);
      FSharpMap<int, Element> refMap = MapModule.OfList(ListModule.Map(DBPathwiseComplexityHelpers.ElementIdPairer.Instance, elements));
      FSharpList<Element> starts = ListModule.Filter(DBPathwiseComplexityHelpers.StartOrIntermediateEventFilter.Instance, elements);
      FSharpList<FSharpList<Element>> paths = ListModule.Fold(new DBPathwiseComplexityHelpers.PathCollector(refMap), FSharpList<FSharpList<Element>>.Empty, starts);
      return ListModule.Map(DBPathwiseComplexityHelpers.ElementListAsSequence.Instance, paths);
    }

    /// <summary>
    /// Writes the paths, longest path and total path length over the element's diagrams as its
    /// Complexity metrics.
    /// </summary>
    internal void measure(Element e, Sparx db)
    {
      FSharpMap<string, ObjectMetric> set = MapModule.OfSeq(SeqModule.Map(DBPathwiseComplexityHelpers.MetricNameKeyer.Instance, SeqModule.Filter(DBPathwiseComplexityHelpers.ComplexityMetricFilter.Instance, e.Metrics)));
      ScriptJob.WritePaths(DBPathwiseComplexityHelpers.CreatePathComplexityCalculator(this, e).Invoke(ScriptJob.Diagrams(db, e)), name => DBPathwiseComplexityHelpers.GetOrAddComplexityMetric(e, set, name));
    }

    internal void createIssue(int elementId, Sparx db)
    {
      db.ObjectProblems.Add(ScriptJob.NewPathIssue(elementId));
    }
  }
}
