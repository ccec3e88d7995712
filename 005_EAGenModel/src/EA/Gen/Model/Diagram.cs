/*
 * Maps t_diagram rows and exposes each through IDiagram, which repeats the columns and offers the
 * navigation properties in interface types. The constructor gives a new Diagram a temporary key
 * and empty element and link sets, so code can add to them before the row exists. The explicit
 * interface members forward to the concrete navigation properties. Single references are cast on
 * assignment, and collections are wrapped in a CollectionAdapter that reads and writes the same
 * underlying set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_diagram as the replication code sees it.
    /// </summary>
    public interface IDiagram : IProjectEntity
    {
        int Id { get; set; }
        int? PackageId { get; set; }
        int? ParentID { get; set; }
        string DiagramTypeCode { get; set; }
        string Name { get; set; }
        string Version { get; set; }
        string Author { get; set; }
        int? ShowDetails { get; set; }
        string Notes { get; set; }
        string Stereotype { get; set; }
        bool? AttPub { get; set; }
        bool? AttPri { get; set; }
        bool? AttPro { get; set; }
        string Orientation { get; set; }
        int? cx { get; set; }
        int? cy { get; set; }
        int? Scale { get; set; }
        DateTime? CreatedDate { get; set; }
        DateTime? ModifiedDate { get; set; }
        string HTMLPath { get; set; }
        bool? ShowForeign { get; set; }
        bool? ShowBorder { get; set; }
        bool? ShowPackageContents { get; set; }
        string PDATA { get; set; }
        bool? Locked { get; set; }
        int? TPos { get; set; }
        string Swimlanes { get; set; }
        string StyleEx { get; set; }
        IPackage Package { get; set; }
        /// <summary>
        /// The interface gives no setter, so callers change the membership of the returned
        /// collection rather than replacing it.
        /// </summary>
        ICollection<IDiagramObject> Elements { get; }
        ICollection<IDiagramLink> Links { get; }
        IDiagramType DiagramType { get; set; }
    }

    /// <summary>
    /// Entity of the table t_diagram.
    /// </summary>
    [Table("t_diagram")]
    public partial class Diagram : IDiagram
    {
        /// <summary>
        /// Prepares a diagram for insertion and keeps Elements and Links non-null on a fresh
        /// object, so objects and links can be attached at once.
        /// </summary>
        public Diagram()
        {
            Id = TemporaryId.Next();
            Elements = new HashSet<DiagramObject>();
            Links = new HashSet<DiagramLink>();
        }

        /// <summary>
        /// The database assigns Diagram_ID on insert; the value set in the constructor is replaced
        /// when SaveChanges reads back the generated identity.
        /// </summary>
        [Key, Column("Diagram_ID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        [Column("Package_ID")]
        public int? PackageId { get; set; }
        public int? ParentID { get; set; }
        /// <summary>
        /// DiagramTypeCode holds the Diagram_Type column, the same column name that DiagramType
        /// uses for its key.
        /// </summary>
        [Column("Diagram_Type")]
        public string DiagramTypeCode { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Author { get; set; }
        public int? ShowDetails { get; set; }
        public string Notes { get; set; }
        public string Stereotype { get; set; }
        public bool? AttPub { get; set; }
        public bool? AttPri { get; set; }
        public bool? AttPro { get; set; }
        public string Orientation { get; set; }
        public int? cx { get; set; }
        public int? cy { get; set; }
        public int? Scale { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string HTMLPath { get; set; }
        public bool? ShowForeign { get; set; }
        public bool? ShowBorder { get; set; }
        public bool? ShowPackageContents { get; set; }
        public string PDATA { get; set; }
        public bool? Locked { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public int? TPos { get; set; }
        public string Swimlanes { get; set; }
        public string StyleEx { get; set; }
        public virtual Package Package { get; set; }
        public virtual ICollection<DiagramObject> Elements { get; set; }
        public virtual ICollection<DiagramLink> Links { get; set; }
        public virtual DiagramType DiagramType { get; set; }
        /// <summary>
        /// A Package set through IDiagram must be a Package instance, otherwise the cast throws
        /// InvalidCastException; null clears it.
        /// </summary>
        IPackage IDiagram.Package { get => Package; set => Package = (Package)value; }
        /// <summary>
        /// Each read creates a new adapter over the same Elements set, so additions through
        /// IDiagram appear in Elements. Adding an IDiagramObject that is not a DiagramObject throws
        /// InvalidCastException.
        /// </summary>
        ICollection<IDiagramObject> IDiagram.Elements => new CollectionAdapter<IDiagramObject, DiagramObject>(Elements);
        ICollection<IDiagramLink> IDiagram.Links => new CollectionAdapter<IDiagramLink, DiagramLink>(Links);
        IDiagramType IDiagram.DiagramType { get => DiagramType; set => DiagramType = (DiagramType)value; }
    }
}
