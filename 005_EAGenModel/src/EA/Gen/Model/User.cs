/*
 * Maps t_secuser for Entity Framework with login and name details, plus navigation collections for
 * the user's group memberships and permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_secuser.
    /// </summary>
    [Table("t_secuser")]
    public partial class User
    {
        /// <summary>
        /// Both collections start empty, so code can add to them on a new user without null checks.
        /// </summary>
        public User()
        {
            Groups = new HashSet<UserGroup>();
            Permissions = new HashSet<Permission>();
        }

        /// <summary>
        /// Id reads UserID, and the caller supplies it.
        /// </summary>
        [Key, Column("UserID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string UserLogin { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public string Department { get; set; }
        public string Password { get; set; }
        public virtual ICollection<UserGroup> Groups { get; set; }
        public virtual ICollection<Permission> Permissions { get; set; }
    }
}
