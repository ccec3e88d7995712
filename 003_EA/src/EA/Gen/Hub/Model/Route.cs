/*
 * Describes one replication route to a named target connection: whether the source is master, plus
 * comma-separated status and object-type filters. To is required and is the element's key.
 * GetStatus and GetElements turn the lists into arrays through Split, which Trigger also uses.
 */
using System;
using System.ComponentModel;
using System.Configuration;

namespace EA.Gen.Hub.Model
{
    [Description("Route of replication to another database")]
    public class Route : ConfigurationElement
    {
        /// <summary>
        /// These constants are the attribute names, and each is used by both an attribute and an
        /// indexer call.
        /// </summary>
        internal const string ToPropertyName = "to";

        internal const string MasterPropertyName = "master";

        internal const string StatusPropertyName = "status";

        internal const string ElementsPropertyName = "elements";

        /// <summary>
        /// Returning false lets the properties be set on an element that has already been loaded.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The target name is required and is the key that identifies this route within its
        /// collection.
        /// </summary>
        [Description("Name of the target connection")]
        [ConfigurationProperty(ToPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string To
        {
            get
            {
                return (string)base[ToPropertyName];
            }
            set
            {
                base[ToPropertyName] = value;
            }
        }

        /// <summary>
        /// The default is false when the attribute is left out.
        /// </summary>
        [Description("The source is the master of the target")]
        [ConfigurationProperty(MasterPropertyName, DefaultValue = false, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool Master
        {
            get
            {
                return (bool)base[MasterPropertyName];
            }
            set
            {
                base[MasterPropertyName] = value;
            }
        }

        [Description("Comma separated statuses an item must have to travel the route")]
        [ConfigurationProperty(StatusPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Status
        {
            get
            {
                return (string)base[StatusPropertyName];
            }
            set
            {
                base[StatusPropertyName] = value;
            }
        }

        [Description("Comma separated object types allowed on the route")]
        [ConfigurationProperty(ElementsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Elements
        {
            get
            {
                return (string)base[ElementsPropertyName];
            }
            set
            {
                base[ElementsPropertyName] = value;
            }
        }

        public string[] GetStatus()
        {
            return Split(Status);
        }

        public string[] GetElements()
        {
            return Split(Elements);
        }

        /// <summary>
        /// A null list is treated as empty and gives an empty array. Empty entries are dropped but
        /// spaces are kept, so "A, B,,C" gives "A", " B" and "C".
        /// </summary>
        internal static string[] Split(string list)
        {
            return (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
