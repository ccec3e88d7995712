/*
 * Maps t_files rows, each describing a file by name, file name, category, applies-to, notes, size
 * and a date stored as a string. The FileID string key is supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_files.
    /// </summary>
    [Table("t_files")]
    public partial class File
    {
        [Key, Column("FileID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string AppliesTo { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public string Notes { get; set; }
        public string FileDate { get; set; }
        public int? FileSize { get; set; }
    }
}
