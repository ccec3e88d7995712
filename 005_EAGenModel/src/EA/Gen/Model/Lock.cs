/*
 * Maps rows of t_seclocks. Each row is keyed by the EntityID string, which the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_seclocks.
    /// </summary>
    [Table("t_seclocks")]
    public partial class Lock
    {
        [Key, Column("EntityID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string UserID { get; set; }
        public string GroupID { get; set; }
        /// <summary>
        /// A plain string column, separate from the EntityType enum used by the id cache and
        /// filters.
        /// </summary>
        public string EntityType { get; set; }
        public DateTime? Timestamp { get; set; }
        public string LockType { get; set; }
        /// <summary>
        /// Virtual, so Entity Framework can load the related UserGroup lazily when proxies and lazy
        /// loading are turned on.
        /// </summary>
        public virtual UserGroup UserGroup { get; set; }
    }
}
