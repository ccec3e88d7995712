/*
 * Maps rows of t_template for Entity Framework, each a typed, named template whose body is held in
 * TemplateCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_template.
    /// </summary>
    [Table("t_template")]
    public partial class Template
    {
        /// <summary>
        /// Id reads TemplateID, and the caller must set it.
        /// </summary>
        [Key, Column("TemplateID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string TemplateType { get; set; }
        public string TemplateName { get; set; }
        public string Notes { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// The body column is named Template, and a C# member cannot share its class's name.
        /// </summary>
        [Column("Template")]
        public string TemplateCode { get; set; }
    }
}
