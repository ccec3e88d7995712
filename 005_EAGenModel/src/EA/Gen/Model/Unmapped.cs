using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace EA.Gen.Model
{
    /// <summary>
    /// A named value of an element: its stereotype or one of its object properties.
    /// </summary>
    public class PropertyValue
    {
        public PropertyValue(string name, string value)
        {
            Property = new PropertyName { Name = name };
            Value = value;
        }

        public PropertyName Property { get; }
        public string Value { get; }
    }

    public class PropertyName
    {
        public string Name { get; set; }
    }

    public partial class Element
    {
        /// <summary>
        /// The stereotype under the name "stereotype", then the object properties.
        /// </summary>
        [NotMapped]
        public IEnumerable<PropertyValue> PropertyValues =>
            new[] { new PropertyValue("stereotype", Stereotype) }.Concat(Properties.Select(p => new PropertyValue(p.Property, p.Value)));
    }

    public partial class ObjectMetric
    {
        /// <summary>
        /// The metric's name.
        /// </summary>
        [NotMapped]
        public string Key => Metric;
    }

    public partial class Connector
    {
        /// <summary>
        /// 1 when the connector runs from its destination to its source, else 0.
        /// </summary>
        [NotMapped]
        public int Direct => Direction == "Destination -> Source" ? 1 : 0;
    }
}
