/*
 * Maps t_diagramlinks, the placement of one connector on one diagram with its geometry, style,
 * path and hidden flag, and exposes it through IDiagramLink. The identity key starts as a value
 * from TemporaryId.Next() until SaveChanges takes the one the database assigns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_diagramlinks as the replication code sees it.
    /// </summary>
    public interface IDiagramLink
    {
        int Id { get; set; }
        int? DiagramId { get; set; }
        int? ConnectorId { get; set; }
        string Geometry { get; set; }
        string Style { get; set; }
        bool? Hidden { get; set; }
        string Path { get; set; }
        IDiagram Diagram { get; set; }
        IConnector Connector { get; set; }
    }

    /// <summary>
    /// Entity of the table t_diagramlinks.
    /// </summary>
    [Table("t_diagramlinks")]
    public partial class DiagramLink : IDiagramLink
    {
        public DiagramLink()
        {
            Id = TemporaryId.Next();
        }

        [Key, Column("Instance_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// The foreign-key columns here are DiagramID and ConnectorID, spelled without the
        /// underscore used by t_diagramobjects.
        /// </summary>
        [Column("DiagramID")]
        public int? DiagramId { get; set; }
        [Column("ConnectorID")]
        public int? ConnectorId { get; set; }
        public string Geometry { get; set; }
        public string Style { get; set; }
        public bool? Hidden { get; set; }
        public string Path { get; set; }
        public virtual Diagram Diagram { get; set; }
        public virtual Connector Connector { get; set; }
        /// <summary>
        /// Both setters cast to the concrete entity types and throw InvalidCastException for other
        /// implementations; null passes through.
        /// </summary>
        IDiagram IDiagramLink.Diagram { get => Diagram; set => Diagram = (Diagram)value; }
        IConnector IDiagramLink.Connector { get => Connector; set => Connector = (Connector)value; }
    }
}
