/*
 * Builds small models in the Source repository, runs each script directly or through the
 * scheduler, and reads back the metrics, problems and tags it writes. AddPackage and AddActivity
 * lay out diagrams whose steps are joined in a chain, so the counts are known ahead. Most tests
 * run the script twice or on several inputs and then assert exact counts, so a second run must
 * replace its results rather than add to them.
 */
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Hub.Script;
using EA.Gen.Model;
using Quartz.Impl;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ScriptTests
  {
    /// <summary>
    /// Adds a package with its element and a diagram of the given elements joined in a chain.
    /// </summary>
    static Package AddPackage(Sparx db, string name, int parent, int objects)
    {
      // SaveChanges runs before p.Id is used, because the id is assigned only when the row is
      // saved.
      var p = db.Packages.Add(new Package { GUID = Sample.NewGuid(), Name = name, ParentId = parent });
      db.SaveChanges();
      db.Elements.Add(new Element { GUID = p.GUID, Name = name, ObjectType = "Package", PackageId = parent });
      var d = db.Diagrams.Add(new Diagram { GUID = Sample.NewGuid(), Name = name, PackageId = p.Id, ParentID = 0, DiagramTypeCode = "Activity" });
      // ToArray makes each Add run once, right here, so the SaveChanges below assigns every step
      // its id. A lazy Select would add a fresh set of elements each time it was enumerated.
      var steps = Enumerable.Range(0, objects).Select(i => db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = name + i, ObjectType = "Action", PackageId = p.Id })).ToArray();
      db.SaveChanges();
      foreach (var e in steps)
        db.DiagramObjects.Add(new DiagramObject { DiagramId = d.Id, ElementId = e.Id });
      // A chain of n steps gets n − 1 connectors: 3 steps give 2 edges. Each connector is saved
      // first so its id exists for the DiagramLink.
      for (int i = 1; i < steps.Length; i++)
      {
        var c = db.Connectors.Add(new Connector { GUID = Sample.NewGuid(), ConnectorType = "ControlFlow", StartElementId = steps[i - 1].Id, EndElementId = steps[i].Id });
        db.SaveChanges();
        db.DiagramLinks.Add(new DiagramLink { DiagramId = d.Id, ConnectorId = c.Id });
      }
      db.SaveChanges();
      return p;
    }

    /// <summary>
    /// Returns null when the element has no metric of that name. SingleOrDefault throws if the name
    /// occurs twice, so the assertions also catch a duplicated metric.
    /// </summary>
    static double? Metric(Sparx db, string guid, string name) =>
      db.Elements.Where(e => e.GUID == guid).SelectMany(e => e.Metrics).Where(m => m.Metric == name).Select(m => m.EValue).SingleOrDefault();

    [Fact]
    public void CyclomaticComplexityEventJobMeasuresPackage()
    {
      Repository.Create("Source");
      string guid;
      using (var db = new Sparx("Source", true))
        guid = AddPackage(db, "P", 0, 3).GUID;
      // The event job runs on a started Quartz scheduler in the background. Eventually therefore
      // polls Source until the Nodes metric appears.
      var scheduler = new StdSchedulerFactory().GetScheduler().Result;
      scheduler.Start().Wait();
      new TriggerListener(scheduler).DataChange(typeof(CyclomaticComplexity), ElementClass.Package, "Source", guid, null);
      Assert.True(Sample.Eventually(db => Metric(db, guid, "Nodes") == 3, "Source"));
      // Shutdown(true) waits for running jobs to finish before Edges and complexity are read.
      scheduler.Shutdown(true).Wait();
      using (var db = new Sparx("Source", true))
      {
        // A chain of 3 steps gives 3 nodes, 2 edges and a complexity of 1.
        Assert.Equal(2, Metric(db, guid, "Edges"));
        Assert.Equal(1, Metric(db, guid, "Cyclomatic Complexity"));
      }
    }

    [Fact]
    public void CyclomaticComplexityAllAggregatesChildrenOnce()
    {
      Repository.Create("Source");
      string parent;
      using (var db = new Sparx("Source", true))
      {
        var p = AddPackage(db, "P", 0, 2);
        AddPackage(db, "C", p.Id, 3);
        parent = p.GUID;
      }
      // The second ExecuteAll must overwrite the first run's values rather than append to them.
      new CyclomaticComplexity().ExecuteAll("Source", false);
      new CyclomaticComplexity().ExecuteAll("Source", false);
      using (var db = new Sparx("Source", true))
      {
        // The aggregates sum the parent and its child: 2 + 3 nodes give 5, and 1 + 2 edges give 3.
        Assert.Equal(5, Metric(db, parent, "Aggregate Nodes"));
        Assert.Equal(3, Metric(db, parent, "Aggregate Edges"));
        // The parent still holds exactly five metrics after two passes, so none were written
        // twice.
        Assert.Equal(5, db.Elements.Single(e => e.GUID == parent).Metrics.Count);
      }
    }

    [Fact]
    public void LineageFilesIssueOnceForAttributeWithoutLineage()
    {
      Repository.Create("Source");
      var g = Sample.NewGuid();
      using (var db = new Sparx("Source", true))
      {
        var e = db.Elements.Add(new Element { GUID = g, Name = "Customer", ObjectType = "Class" });
        db.SaveChanges();
        e.Attributes.Add(new Attribute { GUID = Sample.NewGuid(), Name = "name" });
        db.SaveChanges();
      }
      // The trigger runs twice, and the assertions require one problem and one tag, so a repeat
      // run adds neither again.
      new Lineage().ExecuteTrigger(ElementClass.Element, "Source", g);
      new Lineage().ExecuteTrigger(ElementClass.Element, "Source", g);
      using (var db = new Sparx("Source", true))
      {
        var e = db.Elements.Single(r => r.GUID == g);
        Assert.Equal("name does hot have Lineage", e.Problems.Single().Problem);
        // The attribute that lacked lineage is given a tag named Lineage.
        Assert.Equal("Lineage", e.Attributes.Single().Tags.Single().Property);
      }
    }

    [Fact]
    public void DataInputValidationFindsReadBeforeWrite()
    {
      Repository.Create("Source");
      var data = Sample.NewGuid();
      string action;
      using (var db = new Sparx("Source", true))
      {
        var d = db.Elements.Add(new Element { GUID = data, Name = "Orders", ObjectType = "Artifact" });
        var start = db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = "Start", ObjectType = "Action" });
        var read = db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = "Read", ObjectType = "Action", Stereotype = "Data Consumption" });
        db.SaveChanges();
        // A connector whose start element is missing is passed over.
        db.Connectors.Add(new Connector { GUID = Sample.NewGuid(), ConnectorType = "ControlFlow", StartElementId = 9999, EndElementId = read.Id });
        db.SaveChanges();
        // The control flow runs Start then Read, and the Dependency marks Read, a Data Consumption
        // step, as reading Orders. No step writes Orders.
        db.Connectors.Add(new Connector { GUID = Sample.NewGuid(), ConnectorType = "ControlFlow", StartElementId = start.Id, EndElementId = read.Id });
        db.Connectors.Add(new Connector { GUID = Sample.NewGuid(), ConnectorType = "Dependency", StartElementId = read.Id, EndElementId = d.Id });
        db.SaveChanges();
        action = read.GUID;
      }
      // The trigger names the artifact, but the problem is recorded on the reading action.
      new DataInputValidation().ExecuteTrigger(ElementClass.Element, "Source", data);
      new DataInputValidation().ExecuteTrigger(ElementClass.Element, "Source", data);
      using (var db = new Sparx("Source", true))
      {
        var problem = db.Elements.Single(r => r.GUID == action).Problems.Single();
        Assert.Equal("Read before Write (Orders)", problem.Problem);
        Assert.Equal("Read reads Artifact <a href=\"$element://" + data + "\"><font color=\"#0000ff\"><u>Orders</u></font></a>, but no prior step has written it", problem.ProblemNotes);
      }
    }

    /// <summary>
    /// An activity owning a diagram of the given steps joined in a chain by sequence flows.
    /// </summary>
    static string AddActivity(Sparx db, params string[] stereotypes)
    {
      var owner = db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = "Activity", ObjectType = "Activity" });
      db.SaveChanges();
      // The diagram is owned by the activity element through ParentID, so the owner is saved first
      // to obtain its id.
      var d = db.Diagrams.Add(new Diagram { GUID = Sample.NewGuid(), Name = "Flow", ParentID = owner.Id, DiagramTypeCode = "Activity" });
      // Each step is named after its stereotype, and the order of the arguments sets the order of
      // the chain.
      var steps = stereotypes.Select(st => db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = st, ObjectType = "Action", Stereotype = st })).ToArray();
      db.SaveChanges();
      for (int i = 0; i < steps.Length; i++)
      {
        db.DiagramObjects.Add(new DiagramObject { DiagramId = d.Id, ElementId = steps[i].Id });
        // Each step after the first is joined to the one before it by a SequenceFlow.
        if (i > 0)
          db.Connectors.Add(new Connector { GUID = Sample.NewGuid(), ConnectorType = "ControlFlow", Stereotype = "SequenceFlow", StartElementId = steps[i - 1].Id, EndElementId = steps[i].Id });
      }
      db.SaveChanges();
      return d.GUID;
    }

    [Theory]
    [InlineData(typeof(PathwiseComplexity))]
    [InlineData(typeof(BlackBoxPathwiseComplexity))]
    [InlineData(typeof(DBPathwiseComplexity))]
    public void PathwiseScriptsMeasurePathsFromStartEvents(System.Type script)
    {
      Repository.Create("Source");
      string flow, noStart;
      using (var db = new Sparx("Source", true))
      {
        flow = AddActivity(db, "StartEvent", "Task", "Task", "EndEvent");
        // This activity has no StartEvent, so it should yield no path metrics.
        noStart = AddActivity(db, "Task", "Task", "EndEvent");
      }
      var trigger = (ITriggerScript)System.Activator.CreateInstance(script);
      trigger.ExecuteTrigger(ElementClass.Diagram, "Source", flow);
      trigger.ExecuteTrigger(ElementClass.Diagram, "Source", noStart);
      // After both triggers and ExecuteAll, the exact count of three metrics below proves that
      // nothing was duplicated and that the start-less activity got nothing.
      trigger.ExecuteAll("Source", false);
      using (var db = new Sparx("Source", true))
      {
        var owner = db.Diagrams.Single(d => d.GUID == flow).ParentID;
        var metrics = db.ObjectMetrics.Where(m => m.ElementId == owner).ToDictionary(m => m.Metric, m => m.EValue);
        // Starting from the single StartEvent, one path runs through all four steps: Paths 1,
        // Longest Path 4 and Path Length 4.
        Assert.Equal(new double?[] { 1, 4, 4 }, new[] { metrics["Paths"], metrics["Longest Path"], metrics["Path Length"] });
        Assert.Equal(3, db.ObjectMetrics.Count());
        // The script also records a Pathwise Complexity tag on the owning activity, here with the
        // value Normal.
        Assert.Equal("Normal", db.ObjectProperties.Single(p => p.ElementId == owner && p.Property == "Pathwise Complexity").Value);
      }
    }
  }
}
