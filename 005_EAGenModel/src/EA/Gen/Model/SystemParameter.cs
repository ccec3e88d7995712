/*
 * Maps usys_system for Entity Framework as property and value pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table usys_system.
    /// </summary>
    [Table("usys_system")]
    public partial class SystemParameter
    {
        /// <summary>
        /// The property name is the only key, and the caller must set it because the database does
        /// not.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Property { get; set; }
        public string Value { get; set; }
    }
}
