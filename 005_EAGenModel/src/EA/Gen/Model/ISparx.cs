/*
 * Defines the contract that the replication code uses for one repository database. The model
 * tables (elements, packages, diagrams, connectors and their child rows) are exposed as IEntitySet
 * of an interface. The security and reference tables are exposed as plain Entity Framework DbSet
 * of the concrete class. The Create methods match the interface-typed sets one for one, so a
 * caller can make a new row without naming a concrete class. Each context also carries an IDCache
 * for GUID-to-id lookups, and Clone gives a second context with its own lazy-loading setting.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace EA.Gen.Model
{
    /// <summary>
    /// The repository as the replication code sees it: interface-typed sets for the model
    /// tables, concrete sets for the security and reference tables.
    /// </summary>
    public interface ISparx : System.IDisposable
    {
        /// <summary>
        /// Name the context was built from. The Jet Clone passes it to the new context's
        /// constructor, so it must be enough to open the same database again.
        /// </summary>
        string Repository { get; }
        /// <summary>
        /// Map from entity type and GUID to row id. A lookup miss returns null instead of throwing,
        /// so callers must test for null before using an id.
        /// </summary>
        IDCache IDCache { get; }
        /// <summary>
        /// Entity Framework's handle on the underlying database, for raw SQL or transactions
        /// outside the typed sets.
        /// </summary>
        Database Database { get; }
        /// <summary>
        /// Returns Entity Framework's tracking entry for an entity, through which its state and
        /// original or current values can be read or changed.
        /// </summary>
        DbEntityEntry Entry(object entity);
        /// <summary>
        /// Writes all pending inserts, updates and deletes in one call and returns the number of
        /// state entries written, as DbContext.SaveChanges does.
        /// </summary>
        int SaveChanges();
        /// <summary>
        /// Makes a new context with the given lazy-loading setting. The Jet implementation also
        /// copies ValidateOnSaveEnabled, so the clone validates on save exactly when this one does.
        /// Entities tracked here are not tracked by the clone.
        /// </summary>
        ISparx Clone(bool lazyLoading);
        /// <summary>
        /// Interface-typed model tables. Each one has a matching Create method below that gives a
        /// new row for it.
        /// </summary>
        IEntitySet<IElement> Elements { get; }
        IEntitySet<IPackage> Packages { get; }
        IEntitySet<IDiagram> Diagrams { get; }
        IEntitySet<IConnector> Connectors { get; }
        IEntitySet<IAttribute> Attributes { get; }
        IEntitySet<IOperation> Operations { get; }
        IEntitySet<IOperationParam> OperationParams { get; }
        IEntitySet<IOperationTag> OperationTags { get; }
        IEntitySet<IOperationPostCondition> OperationPostConditions { get; }
        IEntitySet<IOperationPreCondition> OperationPreConditions { get; }
        IEntitySet<IAttributeTag> AttributeTags { get; }
        IEntitySet<IAttributeConstraint> AttributeConstraints { get; }
        IEntitySet<IObjectProperty> ObjectProperties { get; }
        IEntitySet<IObjectConstraint> ObjectConstraints { get; }
        IEntitySet<IObjectRequire> ObjectRequires { get; }
        IEntitySet<IObjectFile> ObjectFiles { get; }
        IEntitySet<IObjectScenario> ObjectScenarios { get; }
        IEntitySet<IObjectResource> ObjectResource { get; }
        IEntitySet<IObjectTest> ObjectTests { get; }
        IEntitySet<IObjectTrx> ObjectTrxs { get; }
        IEntitySet<IObjectRisk> ObjectRisks { get; }
        IEntitySet<IObjectEffort> ObjectEfforts { get; }
        IEntitySet<IObjectMetric> ObjectMetrics { get; }
        IEntitySet<IObjectProblem> ObjectProblems { get; }
        IEntitySet<IConnectorConstraint> ConnectorConstraints { get; }
        IEntitySet<IConnectorTag> ConnectorTags { get; }
        IEntitySet<IRoleConstraint> RoleConstraints { get; }
        IEntitySet<IDiagramObject> DiagramObjects { get; }
        IEntitySet<IDiagramLink> DiagramLinks { get; }
        IEntitySet<IDiagramType> DiagramTypes { get; }
        /// <summary>
        /// Security and reference tables, typed by concrete class. Several of them, such as Image,
        /// Issue, List and Lock, declare keys that are not database generated, so a row added here
        /// needs its key set by the caller.
        /// </summary>
        DbSet<SystemParameter> SystemParameters { get; }
        DbSet<Lock> Locks { get; }
        DbSet<User> Users { get; }
        DbSet<Group> Groups { get; }
        DbSet<UserGroup> UserGroups { get; }
        DbSet<Permission> Permissions { get; }
        DbSet<Document> Documents { get; }
        DbSet<Xref> Xrefs { get; }
        DbSet<Author> Authors { get; }
        DbSet<Cardinality> Cardinalities { get; }
        DbSet<Category> Categories { get; }
        DbSet<Client> Clients { get; }
        DbSet<ComplexityType> ComplexityTypes { get; }
        DbSet<ConnectorType> ConnectorTypes { get; }
        DbSet<Constant> Constants { get; }
        DbSet<ConstraintTypes> ConstraintTypes { get; }
        DbSet<DataType> Datatypes { get; }
        DbSet<Ecf> Ecfs { get; }
        DbSet<EffortType> EffortTypes { get; }
        DbSet<File> Files { get; }
        DbSet<Glossary> Glossaries { get; }
        DbSet<Image> Images { get; }
        DbSet<Issue> Issues { get; }
        DbSet<List> Lists { get; }
        DbSet<MaintType> MaintTypes { get; }
        DbSet<Method> Methods { get; }
        DbSet<MetricTypes> MetricTypes { get; }
        DbSet<ObjectType> ObjectTypes { get; }
        DbSet<Palette> Palettes { get; }
        DbSet<Phase> Phases { get; }
        DbSet<Policy> Policies { get; }
        DbSet<Primitives> Primitives { get; }
        DbSet<ProblemType> ProblemTypes { get; }
        DbSet<ProjectRole> ProjectRoles { get; }
        DbSet<PropertyType> PropertyTypes { get; }
        DbSet<Report> Reports { get; }
        DbSet<RequireType> RequireTypes { get; }
        DbSet<Resource> Resources { get; }
        DbSet<RiskType> RiskTypes { get; }
        DbSet<Rule> Rules { get; }
        DbSet<ScenarioType> ScenarioTypes { get; }
        DbSet<Script> Scripts { get; }
        DbSet<Snapshot> Snapshots { get; }
        DbSet<StereoType> StereoTypes { get; }
        DbSet<TaggedValue> TaggedValues { get; }
        DbSet<Task> Tasks { get; }
        DbSet<Tcf> Tcfs { get; }
        DbSet<Template> Templates { get; }
        DbSet<TestClass> TestClasses { get; }
        DbSet<TestPlans> TestPlans { get; }
        DbSet<TestType> TestTypes { get; }
        DbSet<TrxType> TrxTypes { get; }
        DbSet<UMLPattern> UMLPatterns { get; }
        DbSet<Version> Versions { get; }
        DbSet<XrefSystem> Xrefsystems { get; }
        DbSet<XrefUser> Xrefusers { get; }
        /// <summary>
        /// Thirty factories, one for each interface-typed set above and in the same order. Each
        /// returns a new instance typed as that set's interface.
        /// </summary>
        IElement CreateElement();
        IPackage CreatePackage();
        IDiagram CreateDiagram();
        IConnector CreateConnector();
        IAttribute CreateAttribute();
        IOperation CreateOperation();
        IOperationParam CreateOperationParam();
        IOperationTag CreateOperationTag();
        IOperationPostCondition CreateOperationPostCondition();
        IOperationPreCondition CreateOperationPreCondition();
        IAttributeTag CreateAttributeTag();
        IAttributeConstraint CreateAttributeConstraint();
        IObjectProperty CreateObjectProperty();
        IObjectConstraint CreateObjectConstraint();
        IObjectRequire CreateObjectRequire();
        IObjectFile CreateObjectFile();
        IObjectScenario CreateObjectScenario();
        IObjectResource CreateObjectResource();
        IObjectTest CreateObjectTest();
        IObjectTrx CreateObjectTrx();
        IObjectRisk CreateObjectRisk();
        IObjectEffort CreateObjectEffort();
        IObjectMetric CreateObjectMetric();
        IObjectProblem CreateObjectProblem();
        IConnectorConstraint CreateConnectorConstraint();
        IConnectorTag CreateConnectorTag();
        IRoleConstraint CreateRoleConstraint();
        IDiagramObject CreateDiagramObject();
        IDiagramLink CreateDiagramLink();
        IDiagramType CreateDiagramType();
    }
}
