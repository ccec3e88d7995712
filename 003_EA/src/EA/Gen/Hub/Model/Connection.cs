namespace EA.Gen.Hub.Model
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Configuration;

	/// <summary>
	/// Datase connection name
	/// </summary>
	[Description("Datase connection name")]
	public class Connection : System.Configuration.ConfigurationElement, IEnumerable<Model.Route>
	{
		#region Constants

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string NamePropertyName = "name";

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string RoutesPropertyName = "routes";

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string TriggersPropertyName = "triggers";

		#endregion //Constants

		#region ReadOnly Properties

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override bool IsReadOnly()
		{
			return false;
		}

		#endregion //ReadOnly Properties

		#region Properties

		/// <summary>
		/// Name of the connection
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		[Description("Name of the connection")]
		[ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
		public virtual string Name
		{
			get
			{
				return (string)this[NamePropertyName];
			}
			set
			{
				this[NamePropertyName] = value;
			}
		}

		/// <summary>
		/// Routes to other databases
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		[Description("Routes to other databases")]
		[ConfigurationProperty(RoutesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		public virtual Routes Routes
		{
			get
			{
				return (Routes)this[RoutesPropertyName];
			}
			set
			{
				this[RoutesPropertyName] = value;
			}
		}

		/// <summary>
		/// Triggers to fire when the element changes
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		[Description("Triggers to fire when the element changes")]
		[ConfigurationProperty(TriggersPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		public virtual Triggers Triggers
		{
			get
			{
				return (Triggers)this[TriggersPropertyName];
			}
			set
			{
				this[TriggersPropertyName] = value;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (Route route in this.Routes)
			{
				yield return route;
			}
		}

		System.Collections.Generic.IEnumerator<Route> IEnumerable<Route>.GetEnumerator()
		{
			foreach (Route route in this)
			{
				yield return route;
			}
		}

		public IEnumerable<Trigger> GetTriggers()
		{
			foreach (Model.Trigger trigger in this.Triggers)
			{
				yield return trigger;
			}
		}

		#endregion //Properties
	}
}
