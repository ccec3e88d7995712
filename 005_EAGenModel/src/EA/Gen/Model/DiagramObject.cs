/*
 * Maps t_diagramobjects, the placement of one element on one diagram, and exposes it through
 * IDiagramObject. RectTop, RectLeft, RectRight and RectBottom hold the bounds of that placement as
 * nullable ints, and Sequence and ObjectStyle are stored alongside them. A new instance gets a key
 * from TemporaryId.Next(), which is replaced by the database identity on save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_diagramobjects as the replication code sees it.
    /// </summary>
    public interface IDiagramObject
    {
        int Id { get; set; }
        int? DiagramId { get; set; }
        int? ElementId { get; set; }
        int? RectTop { get; set; }
        int? RectLeft { get; set; }
        int? RectRight { get; set; }
        int? RectBottom { get; set; }
        int? Sequence { get; set; }
        string ObjectStyle { get; set; }
        IDiagram Diagram { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_diagramobjects.
    /// </summary>
    [Table("t_diagramobjects")]
    public partial class DiagramObject : IDiagramObject
    {
        public DiagramObject()
        {
            Id = TemporaryId.Next();
        }

        [Key, Column("Instance_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [Column("Diagram_ID")]
        public int? DiagramId { get; set; }
        /// <summary>
        /// The element reference is stored in column Object_ID, the same column name that Element
        /// maps its key to.
        /// </summary>
        [Column("Object_ID")]
        public int? ElementId { get; set; }
        public int? RectTop { get; set; }
        public int? RectLeft { get; set; }
        public int? RectRight { get; set; }
        public int? RectBottom { get; set; }
        public int? Sequence { get; set; }
        public string ObjectStyle { get; set; }
        public virtual Diagram Diagram { get; set; }
        public virtual Element Element { get; set; }
        IDiagram IDiagramObject.Diagram { get => Diagram; set => Diagram = (Diagram)value; }
        /// <summary>
        /// The setter casts to Element, so only Element instances or null can be assigned through
        /// the interface.
        /// </summary>
        IElement IDiagramObject.Element { get => Element; set => Element = (Element)value; }
    }
}
