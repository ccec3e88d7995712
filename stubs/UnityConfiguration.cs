// Stand-in for Unity.Configuration, which no registry here serves: LoadConfiguration reads the
// <unity> section of the application configuration and registers each
// <register type="..." mapTo="..."/> type mapping in the container.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        public List<KeyValuePair<string, string>> Registrations { get; } = new List<KeyValuePair<string, string>>();

        protected override void DeserializeSection(XmlReader reader)
        {
            while (reader.Read())
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "register")
                    Registrations.Add(new KeyValuePair<string, string>(reader.GetAttribute("type"), reader.GetAttribute("mapTo")));
        }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer LoadConfiguration(this IUnityContainer container)
        {
            var section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            foreach (var registration in section.Registrations)
                container.RegisterType(Type.GetType(registration.Key, true), Type.GetType(registration.Value, true));
            return container;
        }
    }
}
