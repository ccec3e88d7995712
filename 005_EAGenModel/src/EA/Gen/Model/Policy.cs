/*
 * Maps t_secpolicies as property-value pairs. Property is the caller-supplied key, so each
 * property name appears at most once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_secpolicies.
    /// </summary>
    [Table("t_secpolicies")]
    public partial class Policy
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Property { get; set; }
        public string Value { get; set; }
    }
}
