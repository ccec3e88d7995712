/*
 * Pairs the replication interface for t_objectfiles rows with the class that maps them. Each row
 * is keyed by its element's Object_ID and FileName, and the caller supplies both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectfiles as the replication code sees it.
    /// </summary>
    public interface IObjectFile
    {
        int ElementId { get; set; }
        string FileName { get; set; }
        string Type { get; set; }
        string Note { get; set; }
        string FileSize { get; set; }
        string FileDate { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectfiles.
    /// </summary>
    [Table("t_objectfiles")]
    public partial class ObjectFile : IObjectFile
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("FileName", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string FileName { get; set; }
        public string Type { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Size and date are stored as strings, not as numbers or dates, so no parsing or
        /// validation happens here.
        /// </summary>
        public string FileSize { get; set; }
        public string FileDate { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Through the interface, only an Element or null can be assigned. Any other IElement type
        /// fails the cast.
        /// </summary>
        IElement IObjectFile.Element { get => Element; set => Element = (Element)value; }
    }
}
