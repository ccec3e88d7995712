/*
 * Maps rows of t_image to a class whose key, ImageID, is set by the caller instead of being
 * generated by the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_image.
    /// </summary>
    [Table("t_image")]
    public partial class Image
    {
        [Key, Column("ImageID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
