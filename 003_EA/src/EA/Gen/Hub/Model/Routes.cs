namespace EA.Gen.Hub.Model
{
	using System.ComponentModel;
	using System.Configuration;

	/// <summary>
	/// Collections of routes for replication
	/// </summary>
	[ConfigurationCollection(typeof(Route), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "route")]
	[Description("Collections of routes for replication")]
	public class Routes : System.Configuration.ConfigurationElementCollection
	{
		#region Constants

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string RoutePropertyName = "route";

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
				return RoutePropertyName;
			}
		}

		#endregion //Properties

		#region Methods

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override bool IsElementName(string elementName)
		{
			return elementName == RoutePropertyName;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((Route)(element)).To;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override ConfigurationElement CreateNewElement()
		{
			return (ConfigurationElement)new Route();
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Route this[int index]
		{
			get
			{
				return (Route)BaseGet(index);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Route this[object to]
		{
			get
			{
				return (Route)BaseGet(to);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Add(Route route)
		{
			BaseAdd(route);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Remove(Route route)
		{
			BaseRemove(GetElementKey(route));
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Route GetItemAt(int index)
		{
			return (Route)BaseGet(index);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Route GetItemByKey(string to)
		{
			return (Route)BaseGet(to);
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override bool IsReadOnly()
		{
			return false;
		}

		#endregion //Methods
	}
}
