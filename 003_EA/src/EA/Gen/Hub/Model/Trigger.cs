/*
 * Configures a script that runs when an item changes. It holds the class of item to watch, the job
 * class and the assembly that holds it, a workflow passed to the job, and an optional
 * comma-separated list of types. Description is required and is the key. GetTypes splits Types
 * with Route.Split, so both files parse their lists the same way.
 */
using System.ComponentModel;
using System.Configuration;

namespace EA.Gen.Hub.Model
{
    [Description("Script to run when an item changes")]
    public class Trigger : ConfigurationElement
    {
        /// <summary>
        /// These constants are the attribute names, and each is shared by an attribute and the
        /// indexer calls of its property.
        /// </summary>
        internal const string DescriptionPropertyName = "description";

        internal const string ElementClassPropertyName = "elementClass";

        internal const string ClassPropertyName = "class";

        internal const string AssemblyPropertyName = "assembly";

        internal const string WorkflowPropertyName = "workflow";

        internal const string TypesPropertyName = "types";

        /// <summary>
        /// Returning false allows the properties to be set after loading.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Because the description is required and is the key, it is also how a trigger is told
        /// apart in its collection.
        /// </summary>
        [Description("Description of the trigger")]
        [ConfigurationProperty(DescriptionPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Description
        {
            get
            {
                return (string)base[DescriptionPropertyName];
            }
            set
            {
                base[DescriptionPropertyName] = value;
            }
        }

        [Description("Element, Package or Diagram")]
        [ConfigurationProperty(ElementClassPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual ElementClass ElementClass
        {
            get
            {
                return (ElementClass)base[ElementClassPropertyName];
            }
            set
            {
                base[ElementClassPropertyName] = value;
            }
        }

        /// <summary>
        /// Class and Assembly are not required, so a trigger can be read from configuration even
        /// when they are missing.
        /// </summary>
        [Description("Full name of the job class")]
        [ConfigurationProperty(ClassPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Class
        {
            get
            {
                return (string)base[ClassPropertyName];
            }
            set
            {
                base[ClassPropertyName] = value;
            }
        }

        [Description("Name of the assembly holding the class")]
        [ConfigurationProperty(AssemblyPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Assembly
        {
            get
            {
                return (string)base[AssemblyPropertyName];
            }
            set
            {
                base[AssemblyPropertyName] = value;
            }
        }

        /// <summary>
        /// The workflow string is passed through as it is and is not parsed here.
        /// </summary>
        [Description("Workflow passed to the job")]
        [ConfigurationProperty(WorkflowPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Workflow
        {
            get
            {
                return (string)base[WorkflowPropertyName];
            }
            set
            {
                base[WorkflowPropertyName] = value;
            }
        }

        /// <summary>
        /// A missing value, or one made only of commas, makes GetTypes return an empty array.
        /// </summary>
        [Description("Comma separated object or diagram types; empty for every type")]
        [ConfigurationProperty(TypesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Types
        {
            get
            {
                return (string)base[TypesPropertyName];
            }
            set
            {
                base[TypesPropertyName] = value;
            }
        }

        /// <summary>
        /// This uses Route.Split, so a null value gives an empty array and spaces after commas stay
        /// in the names.
        /// </summary>
        public string[] GetTypes()
        {
            return Route.Split(Types);
        }
    }
}
