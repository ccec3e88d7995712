/*
 * Maps t_snapshot, keyed by a caller-supplied SnapshotID string. ElementID is a string here, not
 * an integer, and no relationship is configured for it, so EF does not link a snapshot to an
 * Element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_snapshot.
    /// </summary>
    [Table("t_snapshot")]
    public partial class Snapshot
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string SnapshotID { get; set; }
        public string SeriesID { get; set; }
        public int? Position { get; set; }
        public string SnapshotName { get; set; }
        public string Notes { get; set; }
        public string Style { get; set; }
        public string ElementID { get; set; }
        public string ElementType { get; set; }
        public string StrContent { get; set; }
    }
}
