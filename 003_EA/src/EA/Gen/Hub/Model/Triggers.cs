namespace EA.Gen.Hub.Model
{
	using System.Configuration;

	[ConfigurationCollection(typeof(Trigger), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "trigger")]
	public class Triggers : System.Configuration.ConfigurationElementCollection
	{
		#region Constants

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string TriggerPropertyName = "trigger";

		#endregion //Constants

		#region Properties

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override ConfigurationElementCollectionType CollectionType
		{
			get
			{
				return ConfigurationElementCollectionType.BasicMapAlternate;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override string ElementName
		{
			get
			{
				return TriggerPropertyName;
			}
		}

		#endregion //Properties

		#region Methods

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override bool IsElementName(string elementName)
		{
			return elementName == TriggerPropertyName;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((Trigger)(element)).Description;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override ConfigurationElement CreateNewElement()
		{
			return (ConfigurationElement)new Trigger();
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Trigger this[int index]
		{
			get
			{
				return (Trigger)BaseGet(index);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Trigger this[object description]
		{
			get
			{
				return (Trigger)BaseGet(description);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Add(Trigger trigger)
		{
			BaseAdd(trigger);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Remove(Trigger trigger)
		{
			BaseRemove(GetElementKey(trigger));
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Trigger GetItemAt(int index)
		{
			return (Trigger)BaseGet(index);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Trigger GetItemByKey(string description)
		{
			return (Trigger)BaseGet(description);
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override bool IsReadOnly()
		{
			return false;
		}

		#endregion //Methods
	}
}
