/*
 * Starts the hub through ServiceTests.WithService and calls its IInstrument methods from the
 * client side. Each call opens its own InstrumentSession inside ServiceTests.Call, and the results
 * are checked against local values.
 */
using System;
using System.IO;
using System.Linq;
using EA.Gen.Hub.Model;
using EA.Gen.Hub.Model.Licencing;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class InstrumentTests
  {
    [Fact]
    public void InstrumentCallsOverWcf()
    {
      Repository.Create("Target");
      Repository.Create("Filtered");
      Repository.Create("Source");
      ServiceTests.WithService(() =>
      {
        // Connections must list the three repositories in this order.
        Assert.Equal(new[] { "Source", "Filtered", "Target" }, ServiceTests.Call(() => { using (var s = new InstrumentSession()) return s.Connections(); }));
        Assert.Equal(Generator.CreateMachineKey().ToString(), ServiceTests.Call(() => { using (var s = new InstrumentSession()) return s.GetMachineKey(); }));
        // AddLicence is expected to write the text to a file in the working directory, named after
        // DateTime.Now.ToOADate() rounded by Convert.ToInt32. The test deletes that file
        // afterwards.
        var file = Path.Combine(Environment.CurrentDirectory, Convert.ToInt32(DateTime.Now.ToOADate()) + ".lic");
        ServiceTests.Call(() => { using (var s = new InstrumentSession()) s.AddLicence("licence text"); return 0; });
        Assert.Equal("licence text", File.ReadAllText(file));
        File.Delete(file);
        var status = ServiceTests.Call(() => { using (var s = new InstrumentSession()) return s.RouteStatus("Source"); });
        // RouteStatus for Source has a single entry, keyed by its route stamp parameter.
        Assert.Equal("Hub.Path.Source-Target", status.Single().Key);
      });
    }
  }
}
