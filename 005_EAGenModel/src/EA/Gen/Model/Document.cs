/*
 * Maps t_document, a stored document with string content in StrContent, byte content in BinContent
 * and metadata such as author, version, type and date. The DocID key is a string the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_document.
    /// </summary>
    [Table("t_document")]
    public partial class Document
    {
        [Key, Column("DocID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string DocName { get; set; }
        public string Notes { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// ElementID is a string here, not the integer used by Element.Id.
        /// </summary>
        public string ElementID { get; set; }
        public string ElementType { get; set; }
        public string StrContent { get; set; }
        public byte[] BinContent { get; set; }
        public string DocType { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
        public int? IsActive { get; set; }
        public int? Sequence { get; set; }
        public DateTime? DocDate { get; set; }
    }
}
