namespace EA.Gen.Hub.Model
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Configuration;

	/// <summary>
	/// Collections of Database Connections
	/// </summary>
	[ConfigurationCollection(typeof(Connection), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "connection")]
	[Description("Collections of Database Connections")]
	public class Connections : System.Configuration.ConfigurationElementCollection, IEnumerable<Model.Connection>
	{
		#region Constants

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string ConnectionPropertyName = "connection";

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
				return ConnectionPropertyName;
			}
		}

		#endregion //Properties

		#region Methods

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override bool IsElementName(string elementName)
		{
			return elementName == ConnectionPropertyName;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((Connection)(element)).Name;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		protected override ConfigurationElement CreateNewElement()
		{
			return (ConfigurationElement)new Connection();
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Connection this[int index]
		{
			get
			{
				return (Connection)BaseGet(index);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Connection this[object name]
		{
			get
			{
				return (Connection)BaseGet(name);
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Add(Connection connection)
		{
			BaseAdd(connection);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public void Remove(Connection connection)
		{
			BaseRemove(GetElementKey(connection));
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Connection GetItemAt(int index)
		{
			return (Connection)BaseGet(index);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public Connection GetItemByKey(string name)
		{
			return (Connection)BaseGet(name);
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override bool IsReadOnly()
		{
			return false;
		}

		System.Collections.Generic.IEnumerator<Connection> IEnumerable<Model.Connection>.GetEnumerator()
		{
			foreach (Connection connection in this)
			{
				yield return connection;
			}
		}

		#endregion //Methods
	}
}
