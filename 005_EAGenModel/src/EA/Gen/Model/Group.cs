/*
 * Maps t_secgroup, a security group with a name and description, linked to user memberships and
 * permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_secgroup.
    /// </summary>
    [Table("t_secgroup")]
    public partial class Group
    {
        /// <summary>
        /// Both collections start empty so a new group can be given members and permissions before
        /// it is saved; Id is a string key the caller must set.
        /// </summary>
        public Group()
        {
            UserGroups = new HashSet<UserGroup>();
            Permissions = new HashSet<Permission>();
        }

        [Key, Column("GroupID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Id { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public virtual ICollection<UserGroup> UserGroups { get; set; }
        public virtual ICollection<Permission> Permissions { get; set; }
    }
}
