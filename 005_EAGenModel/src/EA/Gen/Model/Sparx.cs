/*
 * Opens one repository as an Entity Framework 6 context. It maps the repository tables as DbSets,
 * configures their relationships, and implements ISparx so the replication code can work with
 * interface types alone. The ISparx members wrap the concrete DbSets in EntitySet adapters and
 * create entities through DbSet.Create, while the entities' own explicit interface members do the
 * same for their collections. A context is built from a connection string name, and Clone opens a
 * second context on the same connection. EF builds the model once per context type, the first time
 * a context is used, not once per instance.
 */
using System.Data.Entity;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity Framework context of one repository, opened by the name of its connection string.
    /// Lazy loading follows the constructor's flag; the replication code walks navigations without
    /// Include, so it opens every context with lazy loading on.
    /// </summary>
    public class Sparx : DbContext, ISparx
    {
        /// <summary>
        /// Runs once, before the first Sparx is created, and turns off database initialization for
        /// this context type. EF therefore never creates, drops or migrates the repository schema,
        /// and it does not check the schema against the model, so the tables must already exist.
        /// </summary>
        static Sparx()
        {
            Database.SetInitializer<Sparx>(null);
        }

        /// <summary>
        /// The name is looked up as a named connection string in the application configuration, and
        /// EF throws if no entry with that name exists. With lazyLoading false, navigation
        /// properties stay empty or null unless they are loaded explicitly.
        /// </summary>
        public Sparx(string name, bool lazyLoading) : base("name=" + name)
        {
            // Kept so that Clone can reopen the same connection by name.
            Repository = name;
            Configuration.LazyLoadingEnabled = lazyLoading;
        }

        /// <summary>
        /// The connection name this context was opened with.
        /// </summary>
        public string Repository { get; }

        /// <summary>
        /// Each context gets its own cache. Clone does not share it, because the clone is
        /// constructed anew and receives a new IDCache.
        /// </summary>
        public IDCache IDCache { get; } = new IDCache();

        /// <summary>
        /// A new context of the same kind on the same connection, with the same validation setting.
        /// </summary>
        public virtual ISparx Clone(bool lazyLoading)
        {
            // Builds a fresh context rather than copying this one. Nothing tracked here is visible
            // in the clone, and the two are saved independently.
            var clone = new Sparx(Repository, lazyLoading);
            // Only the validation setting is carried over. Any other Configuration change made on
            // this context, such as to proxy creation or automatic change detection, is back at
            // its default in the clone.
            clone.Configuration.ValidateOnSaveEnabled = Configuration.ValidateOnSaveEnabled;
            return clone;
        }

        /// <summary>
        /// Each DbSet maps one table through the Table attribute on its entity class. The
        /// properties are public with setters, so DbContext fills them in when the context is
        /// constructed.
        /// </summary>
        public virtual DbSet<Element> Elements { get; set; }
        public virtual DbSet<Package> Packages { get; set; }
        public virtual DbSet<Diagram> Diagrams { get; set; }
        public virtual DbSet<Connector> Connectors { get; set; }
        public virtual DbSet<Attribute> Attributes { get; set; }
        public virtual DbSet<Operation> Operations { get; set; }
        public virtual DbSet<OperationParam> OperationParams { get; set; }
        public virtual DbSet<OperationTag> OperationTags { get; set; }
        public virtual DbSet<OperationPostCondition> OperationPostConditions { get; set; }
        public virtual DbSet<OperationPreCondition> OperationPreConditions { get; set; }
        public virtual DbSet<AttributeTag> AttributeTags { get; set; }
        public virtual DbSet<AttributeConstraint> AttributeConstraints { get; set; }
        public virtual DbSet<ObjectProperty> ObjectProperties { get; set; }
        public virtual DbSet<ObjectConstraint> ObjectConstraints { get; set; }
        public virtual DbSet<ObjectRequire> ObjectRequires { get; set; }
        public virtual DbSet<ObjectFile> ObjectFiles { get; set; }
        public virtual DbSet<ObjectScenario> ObjectScenarios { get; set; }
        public virtual DbSet<ObjectResource> ObjectResource { get; set; }
        public virtual DbSet<ObjectTest> ObjectTests { get; set; }
        public virtual DbSet<ObjectTrx> ObjectTrxs { get; set; }
        public virtual DbSet<ObjectRisk> ObjectRisks { get; set; }
        public virtual DbSet<ObjectEffort> ObjectEfforts { get; set; }
        public virtual DbSet<ObjectMetric> ObjectMetrics { get; set; }
        public virtual DbSet<ObjectProblem> ObjectProblems { get; set; }
        public virtual DbSet<ConnectorConstraint> ConnectorConstraints { get; set; }
        public virtual DbSet<ConnectorTag> ConnectorTags { get; set; }
        public virtual DbSet<RoleConstraint> RoleConstraints { get; set; }
        public virtual DbSet<DiagramObject> DiagramObjects { get; set; }
        public virtual DbSet<DiagramLink> DiagramLinks { get; set; }
        public virtual DbSet<DiagramType> DiagramTypes { get; set; }
        public virtual DbSet<SystemParameter> SystemParameters { get; set; }
        public virtual DbSet<Lock> Locks { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Group> Groups { get; set; }
        public virtual DbSet<UserGroup> UserGroups { get; set; }
        public virtual DbSet<Permission> Permissions { get; set; }
        public virtual DbSet<Document> Documents { get; set; }
        public virtual DbSet<Xref> Xrefs { get; set; }
        public virtual DbSet<Author> Authors { get; set; }
        public virtual DbSet<Cardinality> Cardinalities { get; set; }
        public virtual DbSet<Category> Categories { get; set; }
        public virtual DbSet<Client> Clients { get; set; }
        public virtual DbSet<ComplexityType> ComplexityTypes { get; set; }
        public virtual DbSet<ConnectorType> ConnectorTypes { get; set; }
        public virtual DbSet<Constant> Constants { get; set; }
        public virtual DbSet<ConstraintTypes> ConstraintTypes { get; set; }
        public virtual DbSet<DataType> Datatypes { get; set; }
        public virtual DbSet<Ecf> Ecfs { get; set; }
        public virtual DbSet<EffortType> EffortTypes { get; set; }
        public virtual DbSet<File> Files { get; set; }
        public virtual DbSet<Glossary> Glossaries { get; set; }
        public virtual DbSet<Image> Images { get; set; }
        public virtual DbSet<Issue> Issues { get; set; }
        public virtual DbSet<List> Lists { get; set; }
        public virtual DbSet<MaintType> MaintTypes { get; set; }
        public virtual DbSet<Method> Methods { get; set; }
        public virtual DbSet<MetricTypes> MetricTypes { get; set; }
        public virtual DbSet<ObjectType> ObjectTypes { get; set; }
        public virtual DbSet<Palette> Palettes { get; set; }
        public virtual DbSet<Phase> Phases { get; set; }
        public virtual DbSet<Policy> Policies { get; set; }
        public virtual DbSet<Primitives> Primitives { get; set; }
        public virtual DbSet<ProblemType> ProblemTypes { get; set; }
        public virtual DbSet<ProjectRole> ProjectRoles { get; set; }
        public virtual DbSet<PropertyType> PropertyTypes { get; set; }
        public virtual DbSet<Report> Reports { get; set; }
        public virtual DbSet<RequireType> RequireTypes { get; set; }
        public virtual DbSet<Resource> Resources { get; set; }
        public virtual DbSet<RiskType> RiskTypes { get; set; }
        public virtual DbSet<Rule> Rules { get; set; }
        public virtual DbSet<ScenarioType> ScenarioTypes { get; set; }
        public virtual DbSet<Script> Scripts { get; set; }
        public virtual DbSet<Snapshot> Snapshots { get; set; }
        public virtual DbSet<StereoType> StereoTypes { get; set; }
        public virtual DbSet<TaggedValue> TaggedValues { get; set; }
        public virtual DbSet<Task> Tasks { get; set; }
        public virtual DbSet<Tcf> Tcfs { get; set; }
        public virtual DbSet<Template> Templates { get; set; }
        public virtual DbSet<TestClass> TestClasses { get; set; }
        public virtual DbSet<TestPlans> TestPlans { get; set; }
        public virtual DbSet<TestType> TestTypes { get; set; }
        public virtual DbSet<TrxType> TrxTypes { get; set; }
        public virtual DbSet<UMLPattern> UMLPatterns { get; set; }
        public virtual DbSet<Version> Versions { get; set; }
        public virtual DbSet<XrefSystem> Xrefsystems { get; set; }
        public virtual DbSet<XrefUser> Xrefusers { get; set; }

        /// <summary>
        /// Each read builds a new EntitySet wrapper over the concrete DbSet, typed by the
        /// interface, so two reads give two wrapper objects over the same set. IsStale in
        /// ProjectEntity queries the target repository through these properties.
        /// </summary>
        IEntitySet<IElement> ISparx.Elements => new EntitySet<IElement, Element>(Elements);
        IEntitySet<IPackage> ISparx.Packages => new EntitySet<IPackage, Package>(Packages);
        IEntitySet<IDiagram> ISparx.Diagrams => new EntitySet<IDiagram, Diagram>(Diagrams);
        IEntitySet<IConnector> ISparx.Connectors => new EntitySet<IConnector, Connector>(Connectors);
        IEntitySet<IAttribute> ISparx.Attributes => new EntitySet<IAttribute, Attribute>(Attributes);
        IEntitySet<IOperation> ISparx.Operations => new EntitySet<IOperation, Operation>(Operations);
        IEntitySet<IOperationParam> ISparx.OperationParams => new EntitySet<IOperationParam, OperationParam>(OperationParams);
        IEntitySet<IOperationTag> ISparx.OperationTags => new EntitySet<IOperationTag, OperationTag>(OperationTags);
        IEntitySet<IOperationPostCondition> ISparx.OperationPostConditions => new EntitySet<IOperationPostCondition, OperationPostCondition>(OperationPostConditions);
        IEntitySet<IOperationPreCondition> ISparx.OperationPreConditions => new EntitySet<IOperationPreCondition, OperationPreCondition>(OperationPreConditions);
        IEntitySet<IAttributeTag> ISparx.AttributeTags => new EntitySet<IAttributeTag, AttributeTag>(AttributeTags);
        IEntitySet<IAttributeConstraint> ISparx.AttributeConstraints => new EntitySet<IAttributeConstraint, AttributeConstraint>(AttributeConstraints);
        IEntitySet<IObjectProperty> ISparx.ObjectProperties => new EntitySet<IObjectProperty, ObjectProperty>(ObjectProperties);
        IEntitySet<IObjectConstraint> ISparx.ObjectConstraints => new EntitySet<IObjectConstraint, ObjectConstraint>(ObjectConstraints);
        IEntitySet<IObjectRequire> ISparx.ObjectRequires => new EntitySet<IObjectRequire, ObjectRequire>(ObjectRequires);
        IEntitySet<IObjectFile> ISparx.ObjectFiles => new EntitySet<IObjectFile, ObjectFile>(ObjectFiles);
        IEntitySet<IObjectScenario> ISparx.ObjectScenarios => new EntitySet<IObjectScenario, ObjectScenario>(ObjectScenarios);
        IEntitySet<IObjectResource> ISparx.ObjectResource => new EntitySet<IObjectResource, ObjectResource>(ObjectResource);
        IEntitySet<IObjectTest> ISparx.ObjectTests => new EntitySet<IObjectTest, ObjectTest>(ObjectTests);
        IEntitySet<IObjectTrx> ISparx.ObjectTrxs => new EntitySet<IObjectTrx, ObjectTrx>(ObjectTrxs);
        IEntitySet<IObjectRisk> ISparx.ObjectRisks => new EntitySet<IObjectRisk, ObjectRisk>(ObjectRisks);
        IEntitySet<IObjectEffort> ISparx.ObjectEfforts => new EntitySet<IObjectEffort, ObjectEffort>(ObjectEfforts);
        IEntitySet<IObjectMetric> ISparx.ObjectMetrics => new EntitySet<IObjectMetric, ObjectMetric>(ObjectMetrics);
        IEntitySet<IObjectProblem> ISparx.ObjectProblems => new EntitySet<IObjectProblem, ObjectProblem>(ObjectProblems);
        IEntitySet<IConnectorConstraint> ISparx.ConnectorConstraints => new EntitySet<IConnectorConstraint, ConnectorConstraint>(ConnectorConstraints);
        IEntitySet<IConnectorTag> ISparx.ConnectorTags => new EntitySet<IConnectorTag, ConnectorTag>(ConnectorTags);
        IEntitySet<IRoleConstraint> ISparx.RoleConstraints => new EntitySet<IRoleConstraint, RoleConstraint>(RoleConstraints);
        IEntitySet<IDiagramObject> ISparx.DiagramObjects => new EntitySet<IDiagramObject, DiagramObject>(DiagramObjects);
        IEntitySet<IDiagramLink> ISparx.DiagramLinks => new EntitySet<IDiagramLink, DiagramLink>(DiagramLinks);
        IEntitySet<IDiagramType> ISparx.DiagramTypes => new EntitySet<IDiagramType, DiagramType>(DiagramTypes);

        /// <summary>
        /// DbSet.Create returns a new entity, a proxy when proxy creation is enabled and the type
        /// allows it, so lazy loading works on the result. Create does not add the entity to the
        /// set, so the caller must still add or attach it before SaveChanges will insert it. The
        /// entity's constructor still runs, so types such as Operation and Package come back with a
        /// seeded Id and empty child collections.
        /// </summary>
        IElement ISparx.CreateElement() => Elements.Create();
        IPackage ISparx.CreatePackage() => Packages.Create();
        IDiagram ISparx.CreateDiagram() => Diagrams.Create();
        IConnector ISparx.CreateConnector() => Connectors.Create();
        IAttribute ISparx.CreateAttribute() => Attributes.Create();
        IOperation ISparx.CreateOperation() => Operations.Create();
        IOperationParam ISparx.CreateOperationParam() => OperationParams.Create();
        IOperationTag ISparx.CreateOperationTag() => OperationTags.Create();
        IOperationPostCondition ISparx.CreateOperationPostCondition() => OperationPostConditions.Create();
        IOperationPreCondition ISparx.CreateOperationPreCondition() => OperationPreConditions.Create();
        IAttributeTag ISparx.CreateAttributeTag() => AttributeTags.Create();
        IAttributeConstraint ISparx.CreateAttributeConstraint() => AttributeConstraints.Create();
        IObjectProperty ISparx.CreateObjectProperty() => ObjectProperties.Create();
        IObjectConstraint ISparx.CreateObjectConstraint() => ObjectConstraints.Create();
        IObjectRequire ISparx.CreateObjectRequire() => ObjectRequires.Create();
        IObjectFile ISparx.CreateObjectFile() => ObjectFiles.Create();
        IObjectScenario ISparx.CreateObjectScenario() => ObjectScenarios.Create();
        IObjectResource ISparx.CreateObjectResource() => ObjectResource.Create();
        IObjectTest ISparx.CreateObjectTest() => ObjectTests.Create();
        IObjectTrx ISparx.CreateObjectTrx() => ObjectTrxs.Create();
        IObjectRisk ISparx.CreateObjectRisk() => ObjectRisks.Create();
        IObjectEffort ISparx.CreateObjectEffort() => ObjectEfforts.Create();
        IObjectMetric ISparx.CreateObjectMetric() => ObjectMetrics.Create();
        IObjectProblem ISparx.CreateObjectProblem() => ObjectProblems.Create();
        IConnectorConstraint ISparx.CreateConnectorConstraint() => ConnectorConstraints.Create();
        IConnectorTag ISparx.CreateConnectorTag() => ConnectorTags.Create();
        IRoleConstraint ISparx.CreateRoleConstraint() => RoleConstraints.Create();
        IDiagramObject ISparx.CreateDiagramObject() => DiagramObjects.Create();
        IDiagramLink ISparx.CreateDiagramLink() => DiagramLinks.Create();
        IDiagramType ISparx.CreateDiagramType() => DiagramTypes.Create();

        /// <summary>
        /// EF calls this when it first builds the model for this context type, not on every
        /// construction. Every relationship here turns cascade delete off. Since no initializer
        /// runs, the schema is never generated from this model, and these calls shape only EF's own
        /// behaviour, such as whether deleting a principal also deletes its tracked dependents.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Elements form a tree through ParentID and belong optionally to a package through
            // PackageId. As optional links, both keys are nullable, so root elements and elements
            // outside any package are allowed.
            modelBuilder.Entity<Element>().HasOptional(r => r.Parent).WithMany(r => r.Children).HasForeignKey(r => r.ParentID).WillCascadeOnDelete(false);
            modelBuilder.Entity<Element>().HasOptional(r => r.Package).WithMany(r => r.Elements).HasForeignKey(r => r.PackageId).WillCascadeOnDelete(false);
            // Package's self-reference: a null ParentId marks a package with no parent, and
            // Children is the inverse navigation used when walking the tree.
            modelBuilder.Entity<Package>().HasOptional(r => r.Parent).WithMany(r => r.Children).HasForeignKey(r => r.ParentId).WillCascadeOnDelete(false);
            modelBuilder.Entity<Diagram>().HasOptional(r => r.Package).WithMany(r => r.Diagrams).HasForeignKey(r => r.PackageId).WillCascadeOnDelete(false);
            // A connector has two separate optional links to elements, one for each end, so an
            // element's StartConnectors and EndConnectors are kept apart. Both ends may point at
            // the same element.
            modelBuilder.Entity<Connector>().HasOptional(r => r.StartElement).WithMany(r => r.StartConnectors).HasForeignKey(r => r.StartElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<Connector>().HasOptional(r => r.EndElement).WithMany(r => r.EndConnectors).HasForeignKey(r => r.EndElementId).WillCascadeOnDelete(false);
            // HasRequired makes ElementId non-nullable, so an attribute or an operation must name
            // an existing element when it is saved.
            modelBuilder.Entity<Attribute>().HasRequired(r => r.Element).WithMany(r => r.Attributes).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<Operation>().HasRequired(r => r.Element).WithMany(r => r.Operations).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            // Params, PostConditions and PreConditions hang off their operation through required
            // keys that are also part of their own composite keys. Tags use an optional
            // OperationId instead, so a tag can exist without an operation.
            modelBuilder.Entity<OperationParam>().HasRequired(r => r.Operation).WithMany(r => r.Params).HasForeignKey(r => r.OperationId).WillCascadeOnDelete(false);
            modelBuilder.Entity<OperationTag>().HasOptional(r => r.Operation).WithMany(r => r.Tags).HasForeignKey(r => r.OperationId).WillCascadeOnDelete(false);
            modelBuilder.Entity<OperationPostCondition>().HasRequired(r => r.Operation).WithMany(r => r.PostConditions).HasForeignKey(r => r.OperationId).WillCascadeOnDelete(false);
            modelBuilder.Entity<OperationPreCondition>().HasRequired(r => r.Operation).WithMany(r => r.PreConditions).HasForeignKey(r => r.OperationId).WillCascadeOnDelete(false);
            // Attribute tags are optional and attribute constraints are required, matching the
            // operation tag and condition pattern above.
            modelBuilder.Entity<AttributeTag>().HasOptional(r => r.Attribute).WithMany(r => r.Tags).HasForeignKey(r => r.AttributeId).WillCascadeOnDelete(false);
            modelBuilder.Entity<AttributeConstraint>().HasRequired(r => r.Attribute).WithMany(r => r.Constraints).HasForeignKey(r => r.AttributeId).WillCascadeOnDelete(false);
            // Element properties and requirements use optional element links, and the other
            // per-element tables below use required ones.
            modelBuilder.Entity<ObjectProperty>().HasOptional(r => r.Element).WithMany(r => r.Properties).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectConstraint>().HasRequired(r => r.Element).WithMany(r => r.Constraint).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectRequire>().HasOptional(r => r.Element).WithMany(r => r.Requirements).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectFile>().HasRequired(r => r.Element).WithMany(r => r.Files).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectScenario>().HasRequired(r => r.Element).WithMany(r => r.Scenarios).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            // ObjectResource uses its Id property as the foreign key to its element, so that one
            // value serves as the element link.
            modelBuilder.Entity<ObjectResource>().HasRequired(r => r.Element).WithMany(r => r.Resource).HasForeignKey(r => r.Id).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectTest>().HasRequired(r => r.Element).WithMany(r => r.Tests).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectTrx>().HasRequired(r => r.Element).WithMany(r => r.Trxs).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectRisk>().HasRequired(r => r.Element).WithMany(r => r.Risks).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectEffort>().HasRequired(r => r.Element).WithMany(r => r.Efforts).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectMetric>().HasRequired(r => r.Element).WithMany(r => r.Metrics).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ObjectProblem>().HasRequired(r => r.Element).WithMany(r => r.Problems).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<ConnectorConstraint>().HasRequired(r => r.Connector).WithMany(r => r.Constraints).HasForeignKey(r => r.ConnectorId).WillCascadeOnDelete(false);
            // Connector tags are optional, while connector constraints and role constraints are
            // required, so a tag row can exist without a connector.
            modelBuilder.Entity<ConnectorTag>().HasOptional(r => r.Connector).WithMany(r => r.Tags).HasForeignKey(r => r.ConnectorId).WillCascadeOnDelete(false);
            modelBuilder.Entity<RoleConstraint>().HasRequired(r => r.Connector).WithMany(r => r.RoleConstraints).HasForeignKey(r => r.ConnectorId).WillCascadeOnDelete(false);
            // A diagram object links a diagram and an element, and a diagram link links a diagram
            // and a connector; all four of these links are optional.
            modelBuilder.Entity<DiagramObject>().HasOptional(r => r.Diagram).WithMany(r => r.Elements).HasForeignKey(r => r.DiagramId).WillCascadeOnDelete(false);
            modelBuilder.Entity<DiagramObject>().HasOptional(r => r.Element).WithMany(r => r.DiagramObjects).HasForeignKey(r => r.ElementId).WillCascadeOnDelete(false);
            modelBuilder.Entity<DiagramLink>().HasOptional(r => r.Diagram).WithMany(r => r.Links).HasForeignKey(r => r.DiagramId).WillCascadeOnDelete(false);
            modelBuilder.Entity<DiagramLink>().HasOptional(r => r.Connector).WithMany(r => r.Links).HasForeignKey(r => r.ConnectorId).WillCascadeOnDelete(false);
            // Diagram's DiagramTypeCode is the optional foreign key to DiagramType. DiagramType in
            // turn optionally points at a package through Package_ID.
            modelBuilder.Entity<Diagram>().HasOptional(r => r.DiagramType).WithMany(r => r.diagram).HasForeignKey(r => r.DiagramTypeCode).WillCascadeOnDelete(false);
            modelBuilder.Entity<DiagramType>().HasOptional(r => r.Package).WithMany(r => r.DiagramTypes).HasForeignKey(r => r.Package_ID).WillCascadeOnDelete(false);
            // UserGroup is the join entity between users and groups, and both of its links are
            // required.
            modelBuilder.Entity<UserGroup>().HasRequired(r => r.User).WithMany(r => r.Groups).HasForeignKey(r => r.UserID).WillCascadeOnDelete(false);
            modelBuilder.Entity<UserGroup>().HasRequired(r => r.Group).WithMany(r => r.UserGroups).HasForeignKey(r => r.GroupID).WillCascadeOnDelete(false);
            // Lock refers to a UserGroup through the composite key of UserID and GroupID. When
            // both parts are set they must match a UserGroup row, and if either part is null EF
            // sees no relationship.
            modelBuilder.Entity<Lock>().HasOptional(r => r.UserGroup).WithMany(r => r.Locks).HasForeignKey(r => new { r.UserID, r.GroupID }).WillCascadeOnDelete(false);
            // Permissions link to groups and users through join tables that have no entity class.
            // EF writes and deletes rows in t_secgrouppermission and t_secuserpermission when
            // items are added to or removed from the Groups or Users collections.
            modelBuilder.Entity<Permission>().HasMany(r => r.Groups).WithMany(r => r.Permissions).Map(m => m.ToTable("t_secgrouppermission").MapLeftKey("PermissionID").MapRightKey("GroupID"));
            // Same pattern as the group mapping above, with PermissionID as the left key and
            // UserID as the right key.
            modelBuilder.Entity<Permission>().HasMany(r => r.Users).WithMany(r => r.Permissions).Map(m => m.ToTable("t_secuserpermission").MapLeftKey("PermissionID").MapRightKey("UserID"));
        }
    }
}
