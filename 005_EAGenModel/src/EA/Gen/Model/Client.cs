/*
 * Maps t_clients rows onto Client, a contact record keyed by its name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_clients.
    /// </summary>
    [Table("t_clients")]
    public partial class Client
    {
        /// <summary>
        /// Name is the key and is never generated, so each client needs a distinct name before
        /// saving. The other columns map by their property names.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Name { get; set; }
        public string Organisation { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Roles { get; set; }
        public string Notes { get; set; }
    }
}
