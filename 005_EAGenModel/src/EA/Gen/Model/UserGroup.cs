/*
 * Maps t_secusergroup, the link between one user and one group, keyed by both ids, with navigation
 * to each side and to the related locks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_secusergroup.
    /// </summary>
    [Table("t_secusergroup")]
    public partial class UserGroup
    {
        public UserGroup()
        {
            Locks = new HashSet<Lock>();
        }

        /// <summary>
        /// Key part 0: a user may belong to many groups, but each user and group pair appears only
        /// once.
        /// </summary>
        [Key, Column("UserID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string UserID { get; set; }
        [Key, Column("GroupID", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string GroupID { get; set; }
        public virtual User User { get; set; }
        public virtual Group Group { get; set; }
        public virtual ICollection<Lock> Locks { get; set; }
    }
}
