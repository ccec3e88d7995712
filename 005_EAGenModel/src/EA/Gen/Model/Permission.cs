/*
 * Maps t_secpermission and links each permission to groups and users through two many-to-many join
 * tables configured in Sparx. Both sets start empty, so links can be added to a new permission
 * before it is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_secpermission.
    /// </summary>
    [Table("t_secpermission")]
    public partial class Permission
    {
        public Permission()
        {
            Groups = new HashSet<Group>();
            Users = new HashSet<User>();
        }

        [Key, Column("PermissionID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string PermissionName { get; set; }
        public virtual ICollection<Group> Groups { get; set; }
        public virtual ICollection<User> Users { get; set; }
    }
}
