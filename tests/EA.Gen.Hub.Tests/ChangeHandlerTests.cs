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
    readonly List<string> _raised = new List<string>();
    readonly ChangeHandler _handler;

    public ChangeHandlerTests()
    {
      _handler = new ChangeHandler(this);
    }

    public void DataChange(Type type, ElementClass elementClass, string repo, string guid, string workflow)
    {
      _raised.Add(guid);
    }

    static Sample Fresh()
    {
      Repository.Create("Target");
      return new Sample("Source");
    }

    [Fact]
    public void ElementChangeCopiesElementWithChildren()
    {
      var s = Fresh();
      _handler.ElementChange("Source", s.A);
      Assert.True(Sample.Eventually(db =>
      {
        var a = db.Elements.Where<Element>(r => r.GUID == s.A).FirstOrDefault();
        return a != null && a.Attributes.Any(x => x.GUID == s.Attribute) && a.Operations.Any(x => x.GUID == s.Operation)
          && a.Properties.Any(x => x.GUID == s.Tag) && a.StartConnectors.Any(x => x.GUID == s.Connector && x.EndElement.GUID == s.B);
      }));
      using (var db = new Sparx("Target", true))
        Assert.Equal("Source", db.Elements.Where<Element>(r => r.GUID == s.A).Single().Properties.Single(p => p.Property == "EA.Gen.Hub.Data").Value);
    }
  }
}
