/*
 * Maps t_umlpattern for Entity Framework, each pattern grouped by category and name, with its XML
 * kept as a string in PatternXML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_umlpattern.
    /// </summary>
    [Table("t_umlpattern")]
    public partial class UMLPattern
    {
        /// <summary>
        /// Integer key read from PatternID, set by the caller rather than the database.
        /// </summary>
        [Key, Column("PatternID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string PatternCategory { get; set; }
        public string PatternName { get; set; }
        public string Style { get; set; }
        public string Notes { get; set; }
        public string PatternXML { get; set; }
        public string Version { get; set; }
    }
}
