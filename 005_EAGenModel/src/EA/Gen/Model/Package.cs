/*
 * Defines IPackage, the replication view of a t_package row, and the Package entity that
 * implements it. Packages form a tree through Parent_ID. They also own elements, diagrams and
 * diagram types, and each of these links is configured in Sparx's model builder. The interface
 * members return adapters over the entity's collections, so the replication code handles interface
 * types while EF tracks concrete ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_package as the replication code sees it.
    /// </summary>
    public interface IPackage : IProjectEntity
    {
        int Id { get; set; }
        string Name { get; set; }
        int? ParentId { get; set; }
        DateTime? CreatedDate { get; set; }
        DateTime? ModifiedDate { get; set; }
        string Notes { get; set; }
        string XMLPath { get; set; }
        bool? IsControlled { get; set; }
        DateTime? LastLoadDate { get; set; }
        DateTime? LastSaveDate { get; set; }
        string Version { get; set; }
        bool? Protected { get; set; }
        string PkgOwner { get; set; }
        string UMLVersion { get; set; }
        bool? UseDTD { get; set; }
        bool? LogXML { get; set; }
        string CodePath { get; set; }
        string Namespace { get; set; }
        int? TPos { get; set; }
        string PackageFlags { get; set; }
        int? BatchSave { get; set; }
        int? BatchLoad { get; set; }
        ICollection<IElement> Elements { get; }
        IPackage Parent { get; set; }
        ICollection<IPackage> Children { get; }
        ICollection<IDiagram> Diagrams { get; }
        ICollection<IDiagramType> DiagramTypes { get; }
    }

    /// <summary>
    /// Entity of the table t_package.
    /// </summary>
    [Table("t_package")]
    public partial class Package : IPackage
    {
        /// <summary>
        /// Seeds Id from TemporaryId.Next() and gives every child collection an empty set. A new
        /// package can therefore receive elements, subpackages and diagrams before it is saved.
        /// </summary>
        public Package()
        {
            Id = TemporaryId.Next();
            Elements = new HashSet<Element>();
            Children = new HashSet<Package>();
            Diagrams = new HashSet<Diagram>();
            DiagramTypes = new HashSet<DiagramType>();
        }

        [Key, Column("Package_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Null for a package with no parent; otherwise it holds the parent's Package_ID. It is
        /// mapped as the optional self-referencing foreign key behind Parent and Children.
        /// </summary>
        [Column("Parent_ID")]
        public int? ParentId { get; set; }
        /// <summary>
        /// ModifiedDate is the value that IsStale compares against the target repository's copy.
        /// When a copy exists and either side's date is null, the comparison is false and the
        /// package counts as current.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string Notes { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public string XMLPath { get; set; }
        public bool? IsControlled { get; set; }
        public DateTime? LastLoadDate { get; set; }
        public DateTime? LastSaveDate { get; set; }
        public string Version { get; set; }
        public bool? Protected { get; set; }
        public string PkgOwner { get; set; }
        public string UMLVersion { get; set; }
        public bool? UseDTD { get; set; }
        public bool? LogXML { get; set; }
        public string CodePath { get; set; }
        public string Namespace { get; set; }
        public int? TPos { get; set; }
        public string PackageFlags { get; set; }
        public int? BatchSave { get; set; }
        public int? BatchLoad { get; set; }
        public virtual ICollection<Element> Elements { get; set; }
        public virtual Package Parent { get; set; }
        public virtual ICollection<Package> Children { get; set; }
        public virtual ICollection<Diagram> Diagrams { get; set; }
        public virtual ICollection<DiagramType> DiagramTypes { get; set; }
        ICollection<IElement> IPackage.Elements => new CollectionAdapter<IElement, Element>(Elements);
        /// <summary>
        /// Only a Package or null can be assigned. Any other IPackage implementation fails the cast
        /// with InvalidCastException.
        /// </summary>
        IPackage IPackage.Parent { get => Parent; set => Parent = (Package)value; }
        /// <summary>
        /// Each call wraps Children in a new adapter, so walking a tree builds one adapter for
        /// every package whose children are read.
        /// </summary>
        ICollection<IPackage> IPackage.Children => new CollectionAdapter<IPackage, Package>(Children);
        ICollection<IDiagram> IPackage.Diagrams => new CollectionAdapter<IDiagram, Diagram>(Diagrams);
        ICollection<IDiagramType> IPackage.DiagramTypes => new CollectionAdapter<IDiagramType, DiagramType>(DiagramTypes);
    }
}
