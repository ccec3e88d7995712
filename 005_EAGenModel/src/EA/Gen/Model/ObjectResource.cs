/*
 * Pairs the replication interface for t_objectresource rows with the class that maps them. Each
 * row is keyed by Object_ID, Resource and Role together, and the caller sets all three. The
 * remaining columns, such as hours, percent complete and start and end dates, are all nullable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectresource as the replication code sees it.
    /// </summary>
    public interface IObjectResource
    {
        /// <summary>
        /// The element's id is named Id here, not ElementId as in the other element child tables,
        /// but it still maps to Object_ID.
        /// </summary>
        int Id { get; set; }
        string Resource { get; set; }
        string Role { get; set; }
        double? Time { get; set; }
        string Notes { get; set; }
        int? PercentComplete { get; set; }
        DateTime? DateStart { get; set; }
        DateTime? DateEnd { get; set; }
        string History { get; set; }
        int? ExpectedHours { get; set; }
        int? ActualHours { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectresource.
    /// </summary>
    [Table("t_objectresource")]
    public partial class ObjectResource : IObjectResource
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        [Key, Column("Resource", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Resource { get; set; }
        /// <summary>
        /// Because Role is in the key, the same resource may appear on one element once for each
        /// distinct role.
        /// </summary>
        [Key, Column("Role", Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Role { get; set; }
        public double? Time { get; set; }
        public string Notes { get; set; }
        public int? PercentComplete { get; set; }
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }
        public string History { get; set; }
        public int? ExpectedHours { get; set; }
        public int? ActualHours { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: any IElement that is not an Element throws InvalidCastException, while
        /// null clears the link.
        /// </summary>
        IElement IObjectResource.Element { get => Element; set => Element = (Element)value; }
    }
}
