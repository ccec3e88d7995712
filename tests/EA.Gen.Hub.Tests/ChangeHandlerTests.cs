/*
 * Tests ChangeHandler against three SQLite repositories. The test class acts as the handler's
 * trigger activator, so each trigger the handler raises is recorded in _raised as a type name and
 * a GUID. Each test recreates Target and Filtered, seeds Source through Sample, calls handler
 * methods that name the source repository, and then reads Target through Sparx. Checks made
 * through Sample.Eventually allow a copy to land after the call returns. Checks that open Target
 * straight after a call expect the work to be finished when the call returns. Source and Filtered
 * both feed Target; the tests expect Filtered to filter by status and type, and to be the route
 * that removes target extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Hub.Data;
using EA.Gen.Hub.Model;
using EA.Gen.Model;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ChangeHandlerTests : ITriggerActivator
  {
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so this list holds only the
    /// triggers raised during one test.
    /// </summary>
    readonly List<string> _raised = new List<string>();
    readonly ChangeHandler _handler;

    public ChangeHandlerTests()
    {
      // Passing the test itself as ITriggerActivator sends every DataChange the handler raises
      // into _raised.
      _handler = new ChangeHandler(this);
    }

    void ITriggerActivator.DataChange(Type type, ElementClass elementClass, string repo, string guid, string workflow)
    {
      // Only the type name and the GUID are kept; RouteFiltersAndTriggers compares against exactly
      // this "TypeName guid" format.
      _raised.Add(type.Name + " " + guid);
    }

    /// <summary>
    /// Recreates the two receiving repositories and then builds the sample model in Source. The
    /// returned Sample carries the GUIDs the tests look up: packages P and C, elements A, B and
    /// InC, and the attribute, operation, tag, connector and diagram.
    /// </summary>
    static Sample Fresh()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      return new Sample("Source");
    }

    [Fact]
    public void ElementChangeCopiesElementWithChildren()
    {
      var s = Fresh();
      // ElementChange alone must bring the element's attributes, operations, tagged values and
      // outgoing connectors, with the connector's end resolved to B's copy in Target.
      _handler.ElementChange("Source", s.A);
      Assert.True(Sample.Eventually(db =>
      {
        var a = db.Elements.Where<Element>(r => r.GUID == s.A).FirstOrDefault();
        return a != null && a.Attributes.Any(x => x.GUID == s.Attribute) && a.Operations.Any(x => x.GUID == s.Operation)
          && a.Properties.Any(x => x.GUID == s.Tag) && a.StartConnectors.Any(x => x.GUID == s.Connector && x.EndElement.GUID == s.B);
      }));
      // Each copied element gets an EA.Gen.Hub.Data tagged value that names the repository it came
      // from.
      using (var db = new Sparx("Target", true))
        Assert.Equal("Source", db.Elements.Where<Element>(r => r.GUID == s.A).Single().Properties.Single(p => p.Property == "EA.Gen.Hub.Data").Value);
    }

    [Fact]
    public void PackageChangeDeepCopiesTree()
    {
      var s = Fresh();
      // The true argument asks for the whole tree: P arrives as a root (ParentId 0) with child
      // package C, elements A and B, and the diagram with its two objects and one link.
      _handler.PackageChange("Source", s.P, true);
      Assert.True(Sample.Eventually(db =>
      {
        var p = db.Packages.Where<Package>(r => r.GUID == s.P).FirstOrDefault();
        var d = db.Diagrams.Where<Diagram>(r => r.GUID == s.Diagram).FirstOrDefault();
        return p != null && p.ParentId == 0 && p.Children.Any(c => c.GUID == s.C)
          && p.Elements.Any(e => e.GUID == s.A) && p.Elements.Any(e => e.GUID == s.B)
          && d != null && d.Elements.Count == 2 && d.Links.Count == 1;
      }));
    }

    [Fact]
    public void ItemChangesUpdateTarget()
    {
      var s = Fresh();
      // The first ElementChange places the attribute, operation and connector in Target; only
      // after that are they edited in Source.
      _handler.ElementChange("Source", s.A);
      Assert.True(Sample.Eventually(db => db.Attributes.Any(r => r.GUID == s.Attribute) && db.Operations.Any(r => r.GUID == s.Operation) && db.Connectors.Any(r => r.GUID == s.Connector)));
      _handler.DiagramChange("Source", s.Diagram);
      using (var db = new Sparx("Source", true))
      {
        // The renames are saved together with a later ModifiedDate on A, B and the diagram, and
        // the test expects the item calls below to carry all four renames to Target.
        var later = DateTime.Now;
        foreach (var e in db.Elements.Where(r => r.GUID == s.A || r.GUID == s.B))
          e.ModifiedDate = later;
        db.Diagrams.Single(r => r.GUID == s.Diagram).ModifiedDate = later;
        db.Diagrams.Single(r => r.GUID == s.Diagram).Name = "D2";
        db.Attributes.Single(r => r.GUID == s.Attribute).Name = "size2";
        db.Operations.Single(r => r.GUID == s.Operation).Name = "run2";
        db.Connectors.Single(r => r.GUID == s.Connector).Name = "uses2";
        db.SaveChanges();
      }
      _handler.AttributeChange("Source", s.Attribute);
      _handler.OperationChange("Source", s.Operation);
      _handler.ConnectorChange("Source", s.Connector);
      _handler.DiagramChange("Source", s.Diagram);
      Assert.True(Sample.Eventually(db => db.Diagrams.Single(r => r.GUID == s.Diagram).Name == "D2" && db.Attributes.Single(r => r.GUID == s.Attribute).Name == "size2"
        && db.Operations.Single(r => r.GUID == s.Operation).Name == "run2" && db.Connectors.Single(r => r.GUID == s.Connector).Name == "uses2"));
    }

    [Fact]
    public void DeletesRemoveItemsFromTarget()
    {
      var s = Fresh();
      // A deep PackageChange fills Target first, diagram links included, so each delete below has
      // something to remove.
      _handler.PackageChange("Source", s.P, true);
      Assert.True(Sample.Eventually(db => db.Attributes.Any(r => r.GUID == s.Attribute) && db.Operations.Any(r => r.GUID == s.Operation) && db.DiagramLinks.Any()));
      _handler.AttributeDelete("Source", s.Attribute);
      _handler.OperationDelete("Source", s.Operation);
      _handler.ConnectorDelete("Source", s.Connector);
      _handler.DiagramDelete("Source", s.Diagram);
      // Deleting package C is expected to also remove its contained element InC and the element
      // row that shares C's GUID, while A stays.
      _handler.ElementDelete("Source", s.B);
      _handler.PackageDelete("Source", s.C);
      // Target is opened right after the calls, so the deletes are expected to be finished when
      // they return.
      using (var db = new Sparx("Target", true))
      {
        Assert.False(db.Attributes.Any(r => r.GUID == s.Attribute));
        Assert.False(db.Operations.Any(r => r.GUID == s.Operation));
        Assert.False(db.Connectors.Any(r => r.GUID == s.Connector));
        Assert.False(db.Diagrams.Any(r => r.GUID == s.Diagram));
        Assert.False(db.Elements.Any(r => r.GUID == s.B || r.GUID == s.InC || r.GUID == s.C));
        Assert.False(db.Packages.Any(r => r.GUID == s.C));
        Assert.True(db.Elements.Any(r => r.GUID == s.A));
      }
    }

    [Fact]
    public void CopiedRowsFollowTargetIds()
    {
      var s = Fresh();
      using (var db = new Sparx("Target", true))
      {
        // Target ids run ahead of the source's.
        db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = "Shift", ObjectType = "Class" });
        // The extra element and connector push Target's next ids ahead of Source's. A copied child
        // row that kept its source foreign key would then point at the wrong parent.
        db.Connectors.Add(new EA.Gen.Model.Connector { GUID = Sample.NewGuid(), Name = "shift" });
        db.SaveChanges();
      }
      using (var db = new Sparx("Source", true))
      {
        // These are child rows of an element, an operation and a connector, each tied to its
        // parent only by id.
        db.Elements.Single(r => r.GUID == s.A).Requirements.Add(new ObjectRequire { Requirement = "R1" });
        var op = db.Operations.Single(r => r.GUID == s.Operation);
        op.PostConditions.Add(new OperationPostCondition { PostCondition = "done" });
        op.PostConditions.Add(new OperationPostCondition { PostCondition = "saved" });
        var con = db.Connectors.Single(r => r.GUID == s.Connector);
        con.Constraints.Add(new ConnectorConstraint { Constraint = "x > 0" });
        con.RoleConstraints.Add(new RoleConstraint { Constraint = "ordered", ConnectorEnd = "Source", ConstraintType = "Invariant" });
        db.SaveChanges();
      }
      _handler.FastLoad("Source");
      // The requirement's ElementId must equal A's id in Target, not the id A has in Source.
      Assert.True(Sample.Eventually(db => db.OperationPostConditions.Count() == 2
        && db.ObjectRequires.Any(r => r.Requirement == "R1" && r.ElementId == db.Elements.FirstOrDefault(e => e.GUID == s.A).Id)));
      using (var db = new Sparx("Source", true))
      {
        foreach (var e in db.Elements.Where(r => r.GUID == s.A || r.GUID == s.B))
          e.ModifiedDate = DateTime.Now;
        db.SaveChanges();
      }
      // Calling ConnectorChange twice must leave exactly one constraint and one role constraint,
      // so child rows are expected to be replaced rather than added again on each pass.
      _handler.ConnectorChange("Source", s.Connector);
      _handler.ConnectorChange("Source", s.Connector);
      using (var db = new Sparx("Target", true))
      {
        var id = db.Connectors.Single(r => r.GUID == s.Connector).Id;
        Assert.Equal(new[] { "x > 0" }, db.ConnectorConstraints.Where(r => r.ConnectorId == id).Select(r => r.Constraint).ToArray());
        Assert.Single(db.RoleConstraints.Where(r => r.ConnectorId == id));
      }
    }

    [Fact]
    public void OnlyMasterRoutesRemoveTargetExtras()
    {
      var s = Fresh();
      // FastLoad fills Target first; then a local attribute tag is added in Target that Source
      // does not have.
      _handler.FastLoad("Source");
      string tag = Sample.NewGuid(), keep = Sample.NewGuid(), stale = Sample.NewGuid();
      using (var db = new Sparx("Target", true))
      {
        db.AttributeTags.Add(new AttributeTag { GUID = tag, AttributeId = db.Attributes.Single(r => r.GUID == s.Attribute).Id, Property = "local" });
        db.SaveChanges();
      }
      using (var db = new Sparx("Source", true))
      {
        // InC is removed in Source and the tree is dated later.
        db.Elements.Remove(db.Elements.Single(r => r.GUID == s.InC));
        var later = DateTime.Now;
        foreach (var e in db.Elements.Where(r => r.GUID == s.P || r.GUID == s.C || r.GUID == s.A))
          e.ModifiedDate = later;
        foreach (var p in db.Packages)
          p.ModifiedDate = later;
        db.SaveChanges();
      }
      _handler.AttributeChange("Source", s.Attribute);
      _handler.PackageChange("Source", s.P, true);
      // On the Source route, Target is expected to keep both the local tag and InC.
      using (var db = new Sparx("Target", true))
      {
        Assert.True(db.AttributeTags.Any(r => r.GUID == tag));
        Assert.True(db.Elements.Any(r => r.GUID == s.InC));
      }

      // On the master route an operation gone from the source leaves with its parameters.
      using (var db = new Sparx("Filtered", true))
      {
        // Element X is created in Filtered as Approved, so the Filtered route accepts it, and it
        // is copied with one operation.
        var x = db.Elements.Add(new Element { GUID = keep, Name = "X", ObjectType = "Class", Status = "Approved", ModifiedDate = Sample.Modified });
        x.Operations.Add(new Operation { GUID = Sample.NewGuid(), Name = "run" });
        db.SaveChanges();
      }
      _handler.ElementChange("Filtered", keep);
      Assert.True(Sample.Eventually(db => db.Operations.Any(r => r.Element.GUID == keep)));
      using (var db = new Sparx("Target", true))
      {
        // The stale operation and its parameter exist only in Target. The parameter is added after
        // a save, so the operation already has its id.
        db.Elements.Single(r => r.GUID == keep).Operations.Add(new Operation { GUID = stale, Name = "old" });
        db.SaveChanges();
        db.OperationParams.Add(new OperationParam { OperationId = db.Operations.Single(r => r.GUID == stale).Id, Name = "p" });
        db.SaveChanges();
      }
      using (var db = new Sparx("Filtered", true))
      {
        // Once X's date moves forward, another ElementChange on the Filtered route must drop the
        // stale operation together with its parameter.
        db.Elements.Single(r => r.GUID == keep).ModifiedDate = DateTime.Now;
        db.SaveChanges();
      }
      _handler.ElementChange("Filtered", keep);
      Assert.True(Sample.Eventually(db => !db.Operations.Any(r => r.GUID == stale) && !db.OperationParams.Any(r => r.Name == "p")));
    }

    /// <summary>
    /// Reads a repository's Hub.Path.Source-Target stamp parameters; LoadCopiesWholeRepositoryOnce
    /// expects exactly one in Source and the same values in Target.
    /// </summary>
    static string[] Stamps(string repo)
    {
      using (var db = new Sparx(repo, true))
        return db.SystemParameters.Where(r => r.Property == "Hub.Path.Source-Target").Select(r => r.Value).ToArray();
    }

    /// <summary>
    /// Sums eight tables, so equal totals in Source and Target stand for a complete copy without
    /// comparing individual rows.
    /// </summary>
    static int Count(string repo)
    {
      using (var db = new Sparx(repo, true))
        return db.Elements.Count() + db.Packages.Count() + db.Diagrams.Count() + db.Connectors.Count() + db.Attributes.Count() + db.Operations.Count() + db.DiagramObjects.Count() + db.DiagramLinks.Count();
    }

    [Fact]
    public void LoadCopiesWholeRepositoryOnce()
    {
      var s = Fresh();
      _handler.Load("Source");
      var all = Count("Source");
      Assert.True(Sample.Eventually(db => Count("Target") == all));
      // Load is expected to stamp Source with exactly one route parameter and to give Target the
      // same stamp.
      Assert.NotNull(Stamps("Source").Single());
      Assert.Equal(Stamps("Source"), Stamps("Target"));
      using (var db = new Sparx("Source", true))
      {
        db.Elements.Add(new Element { GUID = Sample.NewGuid(), Name = "Late", ObjectType = "Class", PackageId = db.Packages.Single(r => r.GUID == s.P).Id, ModifiedDate = Sample.Modified });
        db.SaveChanges();
      }
      // A second Load, after Late is added, must copy nothing. The half-second sleep gives an
      // asynchronous copy time to show up before the check, and the total must still equal the
      // first count.
      _handler.Load("Source");
      System.Threading.Thread.Sleep(500);
      Assert.Equal(all, Count("Target"));
    }

    [Fact]
    public void FastLoadCopiesWholeRepository()
    {
      var s = Fresh();
      // FastLoad is checked with no waiting, so it is expected to finish before it returns, and P
      // stays a root in Target.
      _handler.FastLoad("Source");
      var all = Count("Source");
      Assert.Equal(all, Count("Target"));
      using (var db = new Sparx("Target", true))
        Assert.Equal(0, db.Packages.Single(r => r.GUID == s.P).ParentId);
    }

    [Fact]
    public void ChangePassCopiesModifiedItemsOrLoads()
    {
      var s = Fresh();
      // With Target empty, Change is expected to copy everything before it returns. The later call
      // then has to carry A, whose ModifiedDate is set one minute ahead.
      _handler.Change("Source", false);
      Assert.Equal(Count("Source"), Count("Target"));
      using (var db = new Sparx("Source", true))
      {
        var a = db.Elements.Single(r => r.GUID == s.A);
        a.Name = "A2";
        a.ModifiedDate = DateTime.Now.AddMinutes(1);
        db.SaveChanges();
      }
      _handler.Change("Source", false);
      Assert.True(Sample.Eventually(db => db.Elements.Single(r => r.GUID == s.A).Name == "A2"));
    }

    [Fact]
    public void DeleteRemovesEverythingFromSource()
    {
      var s = Fresh();
      _handler.FastLoad("Source");
      // Delete must clear from Target everything that came from Source, leaving no elements and no
      // packages.
      _handler.Delete("Source");
      using (var db = new Sparx("Target", true))
      {
        Assert.Empty(db.Elements);
        Assert.Empty(db.Packages);
      }
    }

    [Fact]
    public void ServerEndpointAndReloadFrom()
    {
      var s = Fresh();
      _handler.FastLoad("Source");
      // ServerEndpoint is expected to write the address into Target's Hub.Server system parameter.
      _handler.ServerEndpoint("net.tcp://localhost:3081/ChangeListener");
      using (var db = new Sparx("Target", true))
        Assert.Equal("net.tcp://localhost:3081/ChangeListener", db.SystemParameters.Single(r => r.Property == "Hub.Server").Value);
      using (var db = new Sparx("Source", true))
      {
        // B is renamed without touching its ModifiedDate, and the test still expects ReloadFrom to
        // carry the new name to Target.
        db.Elements.Single(r => r.GUID == s.B).Name = "B2";
        db.SaveChanges();
      }
      var from = new DateTime(2025, 6, 1, 8, 0, 0);
      _handler.ReloadFrom(from);
      Assert.True(Sample.Eventually(db => db.Elements.Single(r => r.GUID == s.B).Name == "B2"));
    }

    [Fact]
    public void RouteFiltersAndTriggers()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      string activity = Sample.NewGuid(), proposed = Sample.NewGuid(), note = Sample.NewGuid();
      using (var db = new Sparx("Filtered", true))
      {
        // No Sample is used here: the three elements go straight into Filtered.
        db.Elements.Add(new Element { GUID = activity, Name = "Act", ObjectType = "Activity", Status = "Approved" });
        db.Elements.Add(new Element { GUID = proposed, Name = "Prop", ObjectType = "Class", Status = "Proposed" });
        db.Elements.Add(new Element { GUID = note, Name = "Note", ObjectType = "Note", Status = "Approved" });
        db.SaveChanges();
      }
      foreach (var g in new[] { activity, proposed, note })
        _handler.ElementChange("Filtered", g);
      // Only the approved activity passes the Filtered route; the proposed class and the note are
      // dropped.
      using (var db = new Sparx("Target", true))
      {
        Assert.True(db.Elements.Any(r => r.GUID == activity));
        Assert.False(db.Elements.Any(r => r.GUID == proposed || r.GUID == note));
      }
      // Only the copied activity raises a trigger, of type PathwiseComplexity.
      Assert.Equal(new[] { "PathwiseComplexity " + activity }, _raised);
    }

    [Fact]
    public void RouteStatusFiltersDiagramsByPackageStatus()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      string domain = Sample.NewGuid(), flows = Sample.NewGuid(), listed = Sample.NewGuid(), unlisted = Sample.NewGuid(), node = Sample.NewGuid();
      using (var db = new Sparx("Filtered", true))
      {
        foreach (var p in new[] { new { G = domain, Status = "Approved", D = listed }, new { G = flows, Status = "Proposed", D = unlisted } })
        {
          // Each package is saved first so that its id exists for the package element's PDATA1 and
          // for the diagram's PackageId.
          var pkg = db.Packages.Add(new Package { GUID = p.G, Name = p.Status, ParentId = 0, ModifiedDate = Sample.Modified });
          db.SaveChanges();
          db.Elements.Add(new Element { GUID = p.G, Name = p.Status, ObjectType = "Package", Status = p.Status, PackageId = 0, PDATA1 = pkg.Id.ToString(), ModifiedDate = Sample.Modified });
          db.Diagrams.Add(new EA.Gen.Model.Diagram { GUID = p.D, Name = p.Status, DiagramTypeCode = "Activity", PackageId = pkg.Id, ParentID = 0, ModifiedDate = Sample.Modified });
        }
        db.Elements.Add(new Element { GUID = node, Name = "Node", ObjectType = "Activity" });
        db.SaveChanges();
      }
      // The diagram in the approved package must be copied and the one in the proposed package
      // must not. The activity node has no Status and is still expected to be copied.
      _handler.DiagramChange("Filtered", listed);
      _handler.DiagramChange("Filtered", unlisted);
      _handler.ElementChange("Filtered", node);
      using (var db = new Sparx("Target", true))
      {
        Assert.True(db.Diagrams.Any(r => r.GUID == listed));
        Assert.False(db.Diagrams.Any(r => r.GUID == unlisted));
        Assert.True(db.Elements.Any(r => r.GUID == node));
      }
    }

    [Fact]
    public void UnknownRepositoryThrows()
    {
      // A repository name with no route is expected to give KeyNotFoundException.
      Assert.Throws<KeyNotFoundException>(() => _handler.ElementChange("Nowhere", Sample.NewGuid()));
    }
  }
}
