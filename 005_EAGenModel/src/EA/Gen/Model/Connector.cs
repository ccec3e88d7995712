/*
 * Maps rows of t_connector onto the Connector entity and exposes each row through IConnector,
 * where related elements and child collections carry interface types. A connector links a start
 * element to an end element through StartElementId and EndElementId, and holds its constraints,
 * tags, role constraints and diagram links. The constructor gives each new Connector a key from
 * TemporaryId and four empty sets, so children can be added before it is saved. Explicit interface
 * members cast or wrap the class's own entity-typed members, so both views act on the same data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_connector as the replication code sees it.
    /// </summary>
    public interface IConnector : IProjectEntity
    {
        /// <summary>
        /// Most members mirror t_connector columns one to one, while the six interface-typed
        /// members at the end are navigation members with no column.
        /// </summary>
        int Id { get; set; }
        string Name { get; set; }
        string Direction { get; set; }
        string Notes { get; set; }
        /// <summary>
        /// ConnectorType and SubType are plain strings, and nothing in this model limits their
        /// values.
        /// </summary>
        string ConnectorType { get; set; }
        string SubType { get; set; }
        string SourceCard { get; set; }
        string SourceAccess { get; set; }
        string SourceElement { get; set; }
        string DestCard { get; set; }
        string DestAccess { get; set; }
        string DestElement { get; set; }
        string SourceRole { get; set; }
        string SourceRoleType { get; set; }
        string SourceRoleNote { get; set; }
        string SourceContainment { get; set; }
        int? SourceIsAggregate { get; set; }
        int? SourceIsOrdered { get; set; }
        string SourceQualifier { get; set; }
        string DestRole { get; set; }
        string DestRoleType { get; set; }
        string DestRoleNote { get; set; }
        string DestContainment { get; set; }
        int? DestIsAggregate { get; set; }
        int? DestIsOrdered { get; set; }
        string DestQualifier { get; set; }
        /// <summary>
        /// Both end keys are nullable, so a connector row can lack either end.
        /// </summary>
        int? StartElementId { get; set; }
        int? EndElementId { get; set; }
        string TopStartLabel { get; set; }
        string TopMidLabel { get; set; }
        string TopEndLabel { get; set; }
        string BottomStartLabel { get; set; }
        string BottomMidLabel { get; set; }
        string BottomEndLabel { get; set; }
        int? StartEdge { get; set; }
        int? EndEdge { get; set; }
        int? PtStartX { get; set; }
        int? PtStartY { get; set; }
        int? PtEndX { get; set; }
        int? PtEndY { get; set; }
        int? SeqNo { get; set; }
        /// <summary>
        /// The style, bold and colour columns are nullable integers, so a row may leave any of them
        /// unset.
        /// </summary>
        int? HeadStyle { get; set; }
        int? LineStyle { get; set; }
        int? RouteStyle { get; set; }
        int? IsBold { get; set; }
        int? LineColor { get; set; }
        string Stereotype { get; set; }
        string VirtualInheritance { get; set; }
        string LinkAccess { get; set; }
        string PDATA1 { get; set; }
        string PDATA2 { get; set; }
        string PDATA3 { get; set; }
        string PDATA4 { get; set; }
        string PDATA5 { get; set; }
        int? DiagramID { get; set; }
        string SourceConstraint { get; set; }
        string DestConstraint { get; set; }
        int? SourceIsNavigable { get; set; }
        int? DestIsNavigable { get; set; }
        int? IsRoot { get; set; }
        int? IsLeaf { get; set; }
        int? IsSpec { get; set; }
        string SourceChangeable { get; set; }
        string DestChangeable { get; set; }
        string SourceTS { get; set; }
        string DestTS { get; set; }
        string StateFlags { get; set; }
        string ActionFlags { get; set; }
        int? IsSignal { get; set; }
        int? IsStimulus { get; set; }
        string DispatchAction { get; set; }
        int? Target2 { get; set; }
        string StyleEx { get; set; }
        string SourceStereotype { get; set; }
        string DestStereotype { get; set; }
        string SourceStyle { get; set; }
        string DestStyle { get; set; }
        string EventFlags { get; set; }
        /// <summary>
        /// These are the navigation forms of the connector's two ends, typed here as IElement.
        /// </summary>
        IElement StartElement { get; set; }
        IElement EndElement { get; set; }
        ICollection<IConnectorConstraint> Constraints { get; }
        ICollection<IConnectorTag> Tags { get; }
        ICollection<IRoleConstraint> RoleConstraints { get; }
        ICollection<IDiagramLink> Links { get; }
    }

    /// <summary>
    /// Entity of the table t_connector.
    /// </summary>
    [Table("t_connector")]
    public partial class Connector : IConnector
    {
        /// <summary>
        /// Entity Framework also calls this parameterless constructor when it loads rows, and then
        /// the loaded values replace the defaults set here.
        /// </summary>
        public Connector()
        {
            // Connector_ID is generated by the database on insert, so this value fills Id only
            // until then.
            Id = TemporaryId.Next();
            // All four collections start as empty sets rather than null, so a new connector can
            // take children at once.
            Constraints = new HashSet<ConnectorConstraint>();
            Tags = new HashSet<ConnectorTag>();
            RoleConstraints = new HashSet<RoleConstraint>();
            Links = new HashSet<DiagramLink>();
        }

        /// <summary>
        /// The column name differs from the property name, so Column supplies Connector_ID.
        /// </summary>
        [Key, Column("Connector_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Direction { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Column maps the underscored table name, while properties without Column use their own
        /// names as column names.
        /// </summary>
        [Column("Connector_Type")]
        public string ConnectorType { get; set; }
        public string SubType { get; set; }
        public string SourceCard { get; set; }
        public string SourceAccess { get; set; }
        public string SourceElement { get; set; }
        public string DestCard { get; set; }
        public string DestAccess { get; set; }
        public string DestElement { get; set; }
        public string SourceRole { get; set; }
        public string SourceRoleType { get; set; }
        public string SourceRoleNote { get; set; }
        public string SourceContainment { get; set; }
        public int? SourceIsAggregate { get; set; }
        public int? SourceIsOrdered { get; set; }
        public string SourceQualifier { get; set; }
        public string DestRole { get; set; }
        public string DestRoleType { get; set; }
        public string DestRoleNote { get; set; }
        public string DestContainment { get; set; }
        public int? DestIsAggregate { get; set; }
        public int? DestIsOrdered { get; set; }
        public string DestQualifier { get; set; }
        /// <summary>
        /// Start_Object_ID and End_Object_ID are read as StartElementId and EndElementId, in the
        /// same way that Object_ID is read as ElementId in Attribute.
        /// </summary>
        [Column("Start_Object_ID")]
        public int? StartElementId { get; set; }
        [Column("End_Object_ID")]
        public int? EndElementId { get; set; }
        [Column("Top_Start_Label")]
        public string TopStartLabel { get; set; }
        [Column("Top_Mid_Label")]
        public string TopMidLabel { get; set; }
        [Column("Top_End_Label")]
        public string TopEndLabel { get; set; }
        /// <summary>
        /// The property names spell out Btm as Bottom, so each of these labels needs an explicit
        /// Column.
        /// </summary>
        [Column("Btm_Start_Label")]
        public string BottomStartLabel { get; set; }
        [Column("Btm_Mid_Label")]
        public string BottomMidLabel { get; set; }
        [Column("Btm_End_Label")]
        public string BottomEndLabel { get; set; }
        [Column("Start_Edge")]
        public int? StartEdge { get; set; }
        [Column("End_Edge")]
        public int? EndEdge { get; set; }
        public int? PtStartX { get; set; }
        public int? PtStartY { get; set; }
        public int? PtEndX { get; set; }
        public int? PtEndY { get; set; }
        public int? SeqNo { get; set; }
        public int? HeadStyle { get; set; }
        public int? LineStyle { get; set; }
        public int? RouteStyle { get; set; }
        public int? IsBold { get; set; }
        public int? LineColor { get; set; }
        public string Stereotype { get; set; }
        public string VirtualInheritance { get; set; }
        public string LinkAccess { get; set; }
        public string PDATA1 { get; set; }
        public string PDATA2 { get; set; }
        public string PDATA3 { get; set; }
        public string PDATA4 { get; set; }
        public string PDATA5 { get; set; }
        /// <summary>
        /// DiagramID is nullable, so a connector row need not name a diagram.
        /// </summary>
        public int? DiagramID { get; set; }
        /// <summary>
        /// ea_guid holds the connector's GUID string, apart from the numeric Connector_ID key.
        /// </summary>
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string SourceConstraint { get; set; }
        public string DestConstraint { get; set; }
        public int? SourceIsNavigable { get; set; }
        public int? DestIsNavigable { get; set; }
        public int? IsRoot { get; set; }
        public int? IsLeaf { get; set; }
        public int? IsSpec { get; set; }
        public string SourceChangeable { get; set; }
        public string DestChangeable { get; set; }
        public string SourceTS { get; set; }
        public string DestTS { get; set; }
        public string StateFlags { get; set; }
        public string ActionFlags { get; set; }
        public int? IsSignal { get; set; }
        public int? IsStimulus { get; set; }
        public string DispatchAction { get; set; }
        public int? Target2 { get; set; }
        public string StyleEx { get; set; }
        public string SourceStereotype { get; set; }
        public string DestStereotype { get; set; }
        public string SourceStyle { get; set; }
        public string DestStyle { get; set; }
        public string EventFlags { get; set; }
        /// <summary>
        /// These virtual navigation members let Entity Framework load the start and end elements
        /// lazily when proxy creation is enabled.
        /// </summary>
        public virtual Element StartElement { get; set; }
        public virtual Element EndElement { get; set; }
        public virtual ICollection<ConnectorConstraint> Constraints { get; set; }
        public virtual ICollection<ConnectorTag> Tags { get; set; }
        public virtual ICollection<RoleConstraint> RoleConstraints { get; set; }
        public virtual ICollection<DiagramLink> Links { get; set; }
        /// <summary>
        /// Both setters cast to Element, so an IElement of any other type throws
        /// InvalidCastException, while null passes through and clears that end.
        /// </summary>
        IElement IConnector.StartElement { get => StartElement; set => StartElement = (Element)value; }
        IElement IConnector.EndElement { get => EndElement; set => EndElement = (Element)value; }
        /// <summary>
        /// Each read builds a new CollectionAdapter from the matching set as it is at that moment.
        /// </summary>
        ICollection<IConnectorConstraint> IConnector.Constraints => new CollectionAdapter<IConnectorConstraint, ConnectorConstraint>(Constraints);
        ICollection<IConnectorTag> IConnector.Tags => new CollectionAdapter<IConnectorTag, ConnectorTag>(Tags);
        ICollection<IRoleConstraint> IConnector.RoleConstraints => new CollectionAdapter<IRoleConstraint, RoleConstraint>(RoleConstraints);
        /// <summary>
        /// The interface collections have only getters, so callers through IConnector can change
        /// the contents of a set but cannot replace it.
        /// </summary>
        ICollection<IDiagramLink> IConnector.Links => new CollectionAdapter<IDiagramLink, DiagramLink>(Links);
    }
}
