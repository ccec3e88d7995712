using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ModelTests
  {
    static string NewGuid() => "{" + Guid.NewGuid().ToString().ToUpper() + "}";

    static ISparx Open(string name)
    {
      var db = new Sparx(name, true);
      db.Configuration.ValidateOnSaveEnabled = false;
      return db;
    }

    [Fact]
    public void InterfaceSetsAndNavigationsRoundTrip()
    {
      Repository.Create("Source");
      var pg = NewGuid(); var a = NewGuid(); var b = NewGuid(); var cg = NewGuid(); var dg = NewGuid();
      using (var db = Open("Source"))
      {
        var package = db.CreatePackage();
        package.GUID = pg; package.Name = "P"; package.ParentId = 0;
        db.Packages.Add(package);
        db.SaveChanges();
        foreach (var (guid, type) in new[] { (pg, "Package"), (a, "Class"), (b, "Class") })
        {
          var e = db.CreateElement();
          e.GUID = guid; e.Name = type + guid; e.ObjectType = type; e.PackageId = package.Id;
          db.Elements.Add(e);
        }
        db.SaveChanges();
        var ea = db.Elements.Where(r => r.GUID == a).First();
        var eb = db.Elements.Where(r => r.GUID == b).First();
        var con = db.CreateConnector();
        con.GUID = cg; con.StartElementId = ea.Id; con.EndElementId = eb.Id; con.ConnectorType = "Association";
        db.Connectors.Add(con);
        var d = db.CreateDiagram();
        d.GUID = dg; d.PackageId = package.Id; d.Name = "D";
        db.Diagrams.Add(d);
        db.SaveChanges();
        var objects = new[] { ea, eb }.Select(e => { var o = db.CreateDiagramObject(); o.DiagramId = d.Id; o.ElementId = e.Id; return o; });
        db.DiagramObjects.BulkAdd(objects.ToArray());
        var link = db.CreateDiagramLink();
        link.DiagramId = d.Id; link.ConnectorId = con.Id;
        db.DiagramLinks.Add(link);
        db.SaveChanges();
      }
      using (var db = Open("Source"))
      {
        var package = db.Packages.Where(r => r.GUID == pg).Single();
        Assert.Equal(3, package.Elements.Count);
        Assert.Equal(pg, db.Elements.Where(r => r.GUID == pg).Select(r => r.GUID).Single());
        var ea = db.Elements.Where(r => r.GUID == a).Single();
        Assert.Equal(b, ea.StartConnectors.Single().EndElement.GUID);
        var d = db.Diagrams.Where(r => r.GUID == dg).Single();
        Assert.Equal(new[] { a, b }, d.Elements.Select(o => o.Element.GUID).OrderBy(g => g != a));
        Assert.Equal(cg, d.Links.Single().Connector.GUID);
        Assert.Equal(d.GUID, db.DiagramObjects.Where(o => o.ElementId == ea.Id).Single().Diagram.GUID);
      }
    }

    [Fact]
    public void ConcreteMetricsAndProblemsRoundTrip()
    {
      Repository.Create("Source");
      var g = NewGuid();
      using (var db = new Sparx("Source", true))
      {
        var e = db.Elements.Add(new Element { GUID = g, Name = "E", ObjectType = "Activity" });
        db.SaveChanges();
        e.Metrics.Add(new ObjectMetric { Metric = "Nodes", MetricType = "Complexity", EValue = 3 });
        db.ObjectProblems.Add(new ObjectProblem { ElementId = e.Id, Problem = "P", ProblemType = "Issue", Status = "New" });
        db.SaveChanges();
      }
      using (var db = new Sparx("Source", true))
      {
        var e = db.Elements.Where<Element>(r => r.GUID == g).Single();
        Assert.Equal(3, e.Metrics.Single(m => m.Key == "Nodes").EValue);
        Assert.Equal("Issue", e.Problems.Single().ProblemType);
      }
    }

    [Fact]
    public void FiltersJudgeSourceItemsAgainstTarget()
    {
      Repository.Create("Source");
      Repository.Create("Target");
      var missing = NewGuid(); var older = NewGuid(); var same = NewGuid();
      var now = new DateTime(2026, 1, 2, 3, 4, 5);
      using (var source = new Sparx("Source", true))
      using (var target = new Sparx("Target", true))
      {
        foreach (var g in new[] { missing, older, same })
          source.Elements.Add(new Element { GUID = g, ObjectType = "Class", Status = "Approved", ModifiedDate = now });
        target.Elements.Add(new Element { GUID = older, ModifiedDate = now.AddDays(-1) });
        target.Elements.Add(new Element { GUID = same, ModifiedDate = now });
        source.SaveChanges();
        target.SaveChanges();
        IProjectEntity Item(string g) => source.Elements.Where<Element>(r => r.GUID == g).Single();
        Assert.True(Item(missing).IsStale(target));
        Assert.True(Item(older).IsStale(target));
        Assert.False(Item(same).IsStale(target));
        Assert.True(Item(same).InType(new HashSet<string> { "Class" }));
        Assert.False(Item(same).InType(new HashSet<string> { "Activity" }));
        Assert.True(Item(same).InStatus(new HashSet<string> { "Approved" }));
        Assert.False(Item(same).InStatus(new HashSet<string> { "Proposed" }));
      }
    }
  }
}
