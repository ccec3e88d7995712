using System;
using System.Linq;
using System.Threading;
using EA.Gen.Model;

namespace EA.Gen.Hub.Tests
{
  /// <summary>
  /// A small model in a repository: root package P (with its element) holding child package C,
  /// classes A and B (A with an attribute, an operation and a tagged value), a connector A to B and
  /// a diagram D showing A and B and the connector.
  /// </summary>
  class Sample
  {
    public string P = NewGuid(), C = NewGuid(), A = NewGuid(), B = NewGuid(), InC = NewGuid();
    public string Attribute = NewGuid(), Operation = NewGuid(), Tag = NewGuid(), Connector = NewGuid(), Diagram = NewGuid();
    public static readonly DateTime Modified = new DateTime(2026, 1, 1, 10, 0, 0);

    public static string NewGuid() => "{" + Guid.NewGuid().ToString().ToUpper() + "}";

    public Sample(string repo)
    {
      Repository.Create(repo);
      using (var db = new Sparx(repo, true))
      {
        var p = db.Packages.Add(new Package { GUID = P, Name = "P", ParentId = 0, ModifiedDate = Modified });
        db.SaveChanges();
        var c = db.Packages.Add(new Package { GUID = C, Name = "C", ParentId = p.Id, ModifiedDate = Modified });
        db.SaveChanges();
        db.Elements.Add(new Element { GUID = P, Name = "P", ObjectType = "Package", PackageId = 0, ParentID = 0, PDATA1 = p.Id.ToString(), ModifiedDate = Modified });
        db.Elements.Add(new Element { GUID = C, Name = "C", ObjectType = "Package", PackageId = p.Id, ParentID = 0, PDATA1 = c.Id.ToString(), ModifiedDate = Modified });
        db.Elements.Add(new Element { GUID = InC, Name = "InC", ObjectType = "Class", Status = "Approved", PackageId = c.Id, ParentID = 0, ModifiedDate = Modified });
        var a = db.Elements.Add(new Element { GUID = A, Name = "A", ObjectType = "Class", Status = "Approved", PackageId = p.Id, ParentID = 0, ModifiedDate = Modified });
        var b = db.Elements.Add(new Element { GUID = B, Name = "B", ObjectType = "Class", Status = "Approved", PackageId = p.Id, ParentID = 0, ModifiedDate = Modified });
        db.SaveChanges();
        a.Attributes.Add(new EA.Gen.Model.Attribute { GUID = Attribute, Name = "size", Type = "int" });
        a.Operations.Add(new Operation { GUID = Operation, Name = "run", Type = "void" });
        a.Properties.Add(new ObjectProperty { GUID = Tag, Property = "owner", Value = "team" });
        var con = db.Connectors.Add(new EA.Gen.Model.Connector { GUID = Connector, Name = "uses", ConnectorType = "Association", StartElementId = a.Id, EndElementId = b.Id, DiagramID = 0 });
        var d = db.Diagrams.Add(new EA.Gen.Model.Diagram { GUID = Diagram, Name = "D", DiagramTypeCode = "Logical", PackageId = p.Id, ParentID = 0, ModifiedDate = Modified });
        db.SaveChanges();
        db.DiagramObjects.Add(new DiagramObject { DiagramId = d.Id, ElementId = a.Id, Sequence = 1 });
        db.DiagramObjects.Add(new DiagramObject { DiagramId = d.Id, ElementId = b.Id, Sequence = 2 });
        db.DiagramLinks.Add(new DiagramLink { DiagramId = d.Id, ConnectorId = con.Id });
        db.SaveChanges();
      }
    }

    /// <summary>
    /// Waits for the copies that run in the background, up to ten seconds.
    /// </summary>
    public static bool Eventually(Func<Sparx, bool> test, string repo = "Target")
    {
      for (int i = 0; i < 100; i++)
      {
        using (var db = new Sparx(repo, true))
          if (test(db))
            return true;
        Thread.Sleep(100);
      }
      return false;
    }
  }
}
