/*
 * Pairs the replication interface for t_objectscenarios rows with the class that maps them. Rows
 * are keyed by Object_ID and the Scenario name. Through IGuid they also carry an ea_guid, which is
 * not part of the key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectscenarios as the replication code sees it.
    /// </summary>
    public interface IObjectScenario : IGuid
    {
        int ElementId { get; set; }
        string Scenario { get; set; }
        string ScenarioType { get; set; }
        double? EValue { get; set; }
        string Notes { get; set; }
        string XMLContent { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectscenarios.
    /// </summary>
    [Table("t_objectscenarios")]
    public partial class ObjectScenario : IObjectScenario
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Scenario", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Scenario { get; set; }
        /// <summary>
        /// ScenarioType is outside the key, so one element cannot hold two scenarios that share a
        /// name.
        /// </summary>
        public string ScenarioType { get; set; }
        public double? EValue { get; set; }
        public string Notes { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string XMLContent { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: a non-Element IElement throws, while null clears the link.
        /// </summary>
        IElement IObjectScenario.Element { get => Element; set => Element = (Element)value; }
    }
}
