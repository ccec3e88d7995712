/*
 * Maps t_diagramtypes, keyed by the diagram type code string, and exposes it through IDiagramType.
 * The constructor creates the diagram collection empty, and interface callers reach it through a
 * CollectionAdapter over the same set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_diagramtypes as the replication code sees it.
    /// </summary>
    public interface IDiagramType
    {
        string DiagramTypeCode { get; set; }
        string Name { get; set; }
        int? Package_ID { get; set; }
        ICollection<IDiagram> diagram { get; }
        IPackage Package { get; set; }
    }

    /// <summary>
    /// Entity of the table t_diagramtypes.
    /// </summary>
    [Table("t_diagramtypes")]
    public partial class DiagramType : IDiagramType
    {
        public DiagramType()
        {
            diagram = new HashSet<Diagram>();
        }

        [Key, Column("Diagram_Type"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string DiagramTypeCode { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Package_ID keeps the column's spelling as the property name, unlike the PackageId
        /// properties on other entities.
        /// </summary>
        public int? Package_ID { get; set; }
        public virtual ICollection<Diagram> diagram { get; set; }
        public virtual Package Package { get; set; }
        /// <summary>
        /// A new adapter is built on every read; it holds no copy, so changes through it reach
        /// diagram.
        /// </summary>
        ICollection<IDiagram> IDiagramType.diagram => new CollectionAdapter<IDiagram, Diagram>(diagram);
        IPackage IDiagramType.Package { get => Package; set => Package = (Package)value; }
    }
}
