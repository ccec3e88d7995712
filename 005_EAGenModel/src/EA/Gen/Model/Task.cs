/*
 * Maps rows of t_tasks for Entity Framework, holding a task's schedule, effort and assignment
 * data. Each numeric and date column other than the key is nullable, so a row may leave those
 * values empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_tasks.
    /// </summary>
    [Table("t_tasks")]
    public partial class Task
    {
        /// <summary>
        /// Id reads TaskID and is not generated by the database, so a new task needs an id before
        /// it is saved.
        /// </summary>
        [Key, Column("TaskID"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Name { get; set; }
        public string TaskType { get; set; }
        public string NOTES { get; set; }
        public int? Priority { get; set; }
        public string Status { get; set; }
        public string Owner { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Phase { get; set; }
        public string History { get; set; }
        public int? Percent { get; set; }
        public int? TotalTime { get; set; }
        public int? ActualTime { get; set; }
        public string AssignedTo { get; set; }
    }
}
