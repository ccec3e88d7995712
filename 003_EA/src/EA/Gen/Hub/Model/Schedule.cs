using System.ComponentModel;
using System.Configuration;

namespace EA.Gen.Hub.Model
{
    [Description("Schedule of periodic jobs")]
    [ConfigurationCollection(typeof(Job), AddItemName = JobPropertyName, CollectionType = ConfigurationElementCollectionType.BasicMapAlternate)]
    public class Schedule : ConfigurationElementCollection
    {
        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string JobPropertyName = "job";

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return JobPropertyName;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == JobPropertyName);
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Job)(element)).Name;
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Job();
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Job this[int index]
        {
            get
            {
                return ((Job)(BaseGet(index)));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Job this[object name]
        {
            get
            {
                return ((Job)(BaseGet(name)));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Job job)
        {
            BaseAdd(job);
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Job job)
        {
            BaseRemove(GetElementKey(job));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Job GetItemAt(int index)
        {
            return ((Job)(BaseGet(index)));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Job GetItemByKey(string name)
        {
            return ((Job)(BaseGet(name)));
        }

        [System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
