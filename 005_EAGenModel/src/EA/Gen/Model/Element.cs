/*
 * Maps t_object rows and exposes each through IElement. Besides its scalar columns, an element
 * links to its package, a parent element and child elements, and the connectors that start and end
 * at it. It also holds many dependent collections such as attributes, operations, properties,
 * constraints, tests and diagram placements. The constructor fills every collection with an empty
 * set, so a new element can be built in memory before SaveChanges assigns its identity. Interface
 * members forward to the concrete properties, casting single references and wrapping collections
 * in CollectionAdapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_object as the replication code sees it.
    /// </summary>
    public interface IElement : IProjectEntity
    {
        /// <summary>
        /// Identity of the element; DiagramObject.ElementId holds this kind of value in its own
        /// Object_ID column.
        /// </summary>
        int Id { get; set; }
        string ObjectType { get; set; }
        /// <summary>
        /// This diagram id is a column of the element itself, separate from the placements listed
        /// in DiagramObjects.
        /// </summary>
        int? DiagramId { get; set; }
        string Name { get; set; }
        string Alias { get; set; }
        string Author { get; set; }
        string Version { get; set; }
        string Note { get; set; }
        int? PackageId { get; set; }
        string Stereotype { get; set; }
        int? NType { get; set; }
        string Complexity { get; set; }
        int? Effort { get; set; }
        string Style { get; set; }
        /// <summary>
        /// Colour and border fields are plain nullable ints; nothing in this class gives them a
        /// range or checks them.
        /// </summary>
        int? Backcolor { get; set; }
        int? BorderStyle { get; set; }
        int? BorderWidth { get; set; }
        int? Fontcolor { get; set; }
        int? Bordercolor { get; set; }
        /// <summary>
        /// Created and modified dates are nullable and this class never sets them, so whoever
        /// creates or edits an element must fill them.
        /// </summary>
        DateTime? CreatedDate { get; set; }
        DateTime? ModifiedDate { get; set; }
        string Status { get; set; }
        string Abstract { get; set; }
        int? Tagged { get; set; }
        string PDATA1 { get; set; }
        string PDATA2 { get; set; }
        string PDATA3 { get; set; }
        string PDATA4 { get; set; }
        string PDATA5 { get; set; }
        string Concurrency { get; set; }
        string Visibility { get; set; }
        string Persistence { get; set; }
        string Cardinality { get; set; }
        string GenType { get; set; }
        string GenFile { get; set; }
        string Header1 { get; set; }
        string Header2 { get; set; }
        string Phase { get; set; }
        string Scope { get; set; }
        string GenOption { get; set; }
        string GenLinks { get; set; }
        /// <summary>
        /// Classifier is an int? while Classifier_guid is a string; both are independent columns
        /// with no navigation property of their own.
        /// </summary>
        int? Classifier { get; set; }
        /// <summary>
        /// ParentID is the raw column value beside the Parent navigation; the interface exposes
        /// both.
        /// </summary>
        int? ParentID { get; set; }
        string RunState { get; set; }
        string Classifier_guid { get; set; }
        int? TPos { get; set; }
        /// <summary>
        /// The Is flags are nullable bools, so an unset column reads as null rather than false.
        /// </summary>
        bool? IsRoot { get; set; }
        bool? IsLeaf { get; set; }
        bool? IsSpec { get; set; }
        bool? IsActive { get; set; }
        string StateFlags { get; set; }
        string PackageFlags { get; set; }
        string Multiplicity { get; set; }
        string StyleEx { get; set; }
        string ActionFlags { get; set; }
        string EventFlags { get; set; }
        /// <summary>
        /// Setting Parent through the interface requires an Element; other IElement implementations
        /// make the cast throw.
        /// </summary>
        IElement Parent { get; set; }
        /// <summary>
        /// Like the other collections on this interface, Children has only a getter, so callers add
        /// and remove items in the returned collection rather than replacing it.
        /// </summary>
        ICollection<IElement> Children { get; }
        IPackage Package { get; set; }
        /// <summary>
        /// StartConnectors and EndConnectors are two separate collections of Connector, so a
        /// connector appears in each according to its own end.
        /// </summary>
        ICollection<IConnector> StartConnectors { get; }
        ICollection<IConnector> EndConnectors { get; }
        ICollection<IAttribute> Attributes { get; }
        ICollection<IOperation> Operations { get; }
        ICollection<IObjectProperty> Properties { get; }
        ICollection<IObjectConstraint> Constraint { get; }
        ICollection<IObjectRequire> Requirements { get; }
        ICollection<IObjectFile> Files { get; }
        ICollection<IObjectScenario> Scenarios { get; }
        ICollection<IObjectResource> Resource { get; }
        ICollection<IObjectTest> Tests { get; }
        ICollection<IObjectTrx> Trxs { get; }
        ICollection<IObjectRisk> Risks { get; }
        ICollection<IObjectEffort> Efforts { get; }
        ICollection<IObjectMetric> Metrics { get; }
        ICollection<IObjectProblem> Problems { get; }
        ICollection<IDiagramObject> DiagramObjects { get; }
    }

    /// <summary>
    /// Entity of the table t_object.
    /// </summary>
    [Table("t_object")]
    public partial class Element : IElement
    {
        /// <summary>
        /// Every navigation collection starts as an empty HashSet, so code can add attributes,
        /// connectors or child elements to a new element without null checks.
        /// </summary>
        public Element()
        {
            // Id is an identity column, so this value only identifies the element until
            // SaveChanges replaces it with the number the database generates.
            Id = TemporaryId.Next();
            // A HashSet keeps one entry when the same instance is added twice.
            Children = new HashSet<Element>();
            StartConnectors = new HashSet<Connector>();
            EndConnectors = new HashSet<Connector>();
            Attributes = new HashSet<Attribute>();
            Operations = new HashSet<Operation>();
            Properties = new HashSet<ObjectProperty>();
            Constraint = new HashSet<ObjectConstraint>();
            Requirements = new HashSet<ObjectRequire>();
            Files = new HashSet<ObjectFile>();
            Scenarios = new HashSet<ObjectScenario>();
            Resource = new HashSet<ObjectResource>();
            Tests = new HashSet<ObjectTest>();
            Trxs = new HashSet<ObjectTrx>();
            Risks = new HashSet<ObjectRisk>();
            Efforts = new HashSet<ObjectEffort>();
            Metrics = new HashSet<ObjectMetric>();
            Problems = new HashSet<ObjectProblem>();
            DiagramObjects = new HashSet<DiagramObject>();
        }

        /// <summary>
        /// Object_ID is generated by the database on insert; a value set before saving is not
        /// written to the column.
        /// </summary>
        [Key, Column("Object_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Property names drop the underscore while the Column attributes keep the table's
        /// spelling, so SQL must use Object_Type, Diagram_ID and Package_ID.
        /// </summary>
        [Column("Object_Type")]
        public string ObjectType { get; set; }
        [Column("Diagram_ID")]
        public int? DiagramId { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
        public string Note { get; set; }
        [Column("Package_ID")]
        public int? PackageId { get; set; }
        public string Stereotype { get; set; }
        public int? NType { get; set; }
        public string Complexity { get; set; }
        public int? Effort { get; set; }
        public string Style { get; set; }
        public int? Backcolor { get; set; }
        public int? BorderStyle { get; set; }
        public int? BorderWidth { get; set; }
        public int? Fontcolor { get; set; }
        public int? Bordercolor { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string Status { get; set; }
        public string Abstract { get; set; }
        public int? Tagged { get; set; }
        public string PDATA1 { get; set; }
        public string PDATA2 { get; set; }
        public string PDATA3 { get; set; }
        public string PDATA4 { get; set; }
        public string PDATA5 { get; set; }
        public string Concurrency { get; set; }
        public string Visibility { get; set; }
        public string Persistence { get; set; }
        public string Cardinality { get; set; }
        public string GenType { get; set; }
        public string GenFile { get; set; }
        public string Header1 { get; set; }
        public string Header2 { get; set; }
        public string Phase { get; set; }
        public string Scope { get; set; }
        public string GenOption { get; set; }
        public string GenLinks { get; set; }
        public int? Classifier { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public int? ParentID { get; set; }
        public string RunState { get; set; }
        public string Classifier_guid { get; set; }
        public int? TPos { get; set; }
        public bool? IsRoot { get; set; }
        public bool? IsLeaf { get; set; }
        public bool? IsSpec { get; set; }
        public bool? IsActive { get; set; }
        public string StateFlags { get; set; }
        public string PackageFlags { get; set; }
        public string Multiplicity { get; set; }
        public string StyleEx { get; set; }
        public string ActionFlags { get; set; }
        public string EventFlags { get; set; }
        /// <summary>
        /// Navigation properties are virtual, which lets Entity Framework 6 create proxy subclasses
        /// that load them on first access when lazy loading is enabled. The interface members below
        /// go through these properties, so they share that behaviour.
        /// </summary>
        public virtual Element Parent { get; set; }
        /// <summary>
        /// Children and Parent form a self-reference between rows of t_object.
        /// </summary>
        public virtual ICollection<Element> Children { get; set; }
        public virtual Package Package { get; set; }
        public virtual ICollection<Connector> StartConnectors { get; set; }
        public virtual ICollection<Connector> EndConnectors { get; set; }
        public virtual ICollection<Attribute> Attributes { get; set; }
        public virtual ICollection<Operation> Operations { get; set; }
        public virtual ICollection<ObjectProperty> Properties { get; set; }
        public virtual ICollection<ObjectConstraint> Constraint { get; set; }
        public virtual ICollection<ObjectRequire> Requirements { get; set; }
        public virtual ICollection<ObjectFile> Files { get; set; }
        public virtual ICollection<ObjectScenario> Scenarios { get; set; }
        public virtual ICollection<ObjectResource> Resource { get; set; }
        public virtual ICollection<ObjectTest> Tests { get; set; }
        public virtual ICollection<ObjectTrx> Trxs { get; set; }
        public virtual ICollection<ObjectRisk> Risks { get; set; }
        public virtual ICollection<ObjectEffort> Efforts { get; set; }
        public virtual ICollection<ObjectMetric> Metrics { get; set; }
        public virtual ICollection<ObjectProblem> Problems { get; set; }
        public virtual ICollection<DiagramObject> DiagramObjects { get; set; }
        /// <summary>
        /// Explicit interface implementations: the class shows concrete types publicly and
        /// interface types only through IElement. The cast on set means an IElement from another
        /// class throws InvalidCastException; null clears the reference.
        /// </summary>
        IElement IElement.Parent { get => Parent; set => Parent = (Element)value; }
        /// <summary>
        /// Each read allocates a new CollectionAdapter over the same Children set. It keeps no
        /// copy, so Add, Remove and Clear act on the entity's collection and enumeration yields the
        /// current members.
        /// </summary>
        ICollection<IElement> IElement.Children => new CollectionAdapter<IElement, Element>(Children);
        IPackage IElement.Package { get => Package; set => Package = (Package)value; }
        /// <summary>
        /// Adding through this adapter casts the item to Connector, so an IConnector of another
        /// class throws InvalidCastException at Add.
        /// </summary>
        ICollection<IConnector> IElement.StartConnectors => new CollectionAdapter<IConnector, Connector>(StartConnectors);
        ICollection<IConnector> IElement.EndConnectors => new CollectionAdapter<IConnector, Connector>(EndConnectors);
        ICollection<IAttribute> IElement.Attributes => new CollectionAdapter<IAttribute, Attribute>(Attributes);
        ICollection<IOperation> IElement.Operations => new CollectionAdapter<IOperation, Operation>(Operations);
        ICollection<IObjectProperty> IElement.Properties => new CollectionAdapter<IObjectProperty, ObjectProperty>(Properties);
        ICollection<IObjectConstraint> IElement.Constraint => new CollectionAdapter<IObjectConstraint, ObjectConstraint>(Constraint);
        ICollection<IObjectRequire> IElement.Requirements => new CollectionAdapter<IObjectRequire, ObjectRequire>(Requirements);
        ICollection<IObjectFile> IElement.Files => new CollectionAdapter<IObjectFile, ObjectFile>(Files);
        ICollection<IObjectScenario> IElement.Scenarios => new CollectionAdapter<IObjectScenario, ObjectScenario>(Scenarios);
        ICollection<IObjectResource> IElement.Resource => new CollectionAdapter<IObjectResource, ObjectResource>(Resource);
        ICollection<IObjectTest> IElement.Tests => new CollectionAdapter<IObjectTest, ObjectTest>(Tests);
        ICollection<IObjectTrx> IElement.Trxs => new CollectionAdapter<IObjectTrx, ObjectTrx>(Trxs);
        ICollection<IObjectRisk> IElement.Risks => new CollectionAdapter<IObjectRisk, ObjectRisk>(Risks);
        ICollection<IObjectEffort> IElement.Efforts => new CollectionAdapter<IObjectEffort, ObjectEffort>(Efforts);
        ICollection<IObjectMetric> IElement.Metrics => new CollectionAdapter<IObjectMetric, ObjectMetric>(Metrics);
        ICollection<IObjectProblem> IElement.Problems => new CollectionAdapter<IObjectProblem, ObjectProblem>(Problems);
        /// <summary>
        /// DiagramObjects wraps this element's placement rows in the same way as the collections
        /// above.
        /// </summary>
        ICollection<IDiagramObject> IElement.DiagramObjects => new CollectionAdapter<IDiagramObject, DiagramObject>(DiagramObjects);
    }
}
