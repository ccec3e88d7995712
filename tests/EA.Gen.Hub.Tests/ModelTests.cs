/*
 * Checks the filters a source element answers to when judged against a target repository. An
 * element is stale when it is absent from the target or the target copy is older, and not stale
 * when the modified dates match. InType and InStatus pass only when the element's type or status
 * is in the given set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA.Gen.Model;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ModelTests
  {
    [Fact]
    public void FiltersJudgeSourceItemsAgainstTarget()
    {
      Repository.Create("Source");
      Repository.Create("Target");
      var missing = Sample.NewGuid(); var older = Sample.NewGuid(); var same = Sample.NewGuid();
      var now = new DateTime(2026, 1, 2, 3, 4, 5);
      using (var source = new Sparx("Source", true))
      using (var target = new Sparx("Target", true))
      {
        foreach (var g in new[] { missing, older, same })
          source.Elements.Add(new Element { GUID = g, ObjectType = "Class", Status = "Approved", ModifiedDate = now });
        // Each GUID covers one case: missing gets no target row, older's target copy is one day
        // behind, and same carries the identical timestamp.
        target.Elements.Add(new Element { GUID = older, ModifiedDate = now.AddDays(-1) });
        target.Elements.Add(new Element { GUID = same, ModifiedDate = now });
        source.SaveChanges();
        target.SaveChanges();
        // Each item is read back from the source and typed as IProjectEntity, so the filters are
        // reached through that interface. Single throws unless exactly one row has the GUID.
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
