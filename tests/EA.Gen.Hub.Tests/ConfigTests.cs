using System;
using System.Configuration;
using System.Linq;
using EA.Gen.Hub.Model;
using Xunit;

namespace EA.Gen.Hub.Tests
{
  public class ConfigTests
  {
    [Fact]
    public void HubSectionGivesRoutesTriggersAndJobs()
    {
      var hub = (Hub.Model.Hub)ConfigurationManager.GetSection("hub");
      Assert.Equal(Logging.Debug, hub.Logging);
      var source = hub.Connections.First(c => c.Name == "Filtered");
      var route = source.Single();
      Assert.Equal("Target", route.To);
      Assert.True(route.Master);
      Assert.Equal(new[] { "Approved", "Implemented" }, route.GetStatus());
      Assert.Equal(new[] { "Class", "Activity" }, route.GetElements());
      var trigger = source.GetTriggers().Single();
      Assert.Equal(ElementClass.Element, trigger.ElementClass);
      Assert.Equal(new[] { "Activity" }, trigger.GetTypes());
      Assert.Equal("EA.Gen.Hub.Tests.ChangeHandlerTests", trigger.Class);
      Assert.Equal("EA.Gen.Hub.Tests", trigger.Assembly);
      Assert.Empty(hub.Connections.First(c => c.Name == "Target").GetTriggers());
      Assert.Empty(hub.Connections.First(c => c.Name == "Target").Cast<Route>());
      var job = hub.Schedule.Cast<Job>().Single();
      Assert.Equal(Frequency.Intraday, job.Frequency);
      Assert.Equal(TimeSpan.FromMinutes(5), job.IntervalTime);
      Assert.True(job.Startup);
      Assert.Equal("EA.Gen.Hub.Tests.ProbeJob", job.Trigger.Class);
    }
  }
}
