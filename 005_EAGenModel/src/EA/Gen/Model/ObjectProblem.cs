/*
 * Pairs the replication interface for t_objectproblems rows with the class that maps them. A
 * problem belongs to the element in Object_ID and is keyed by that id plus the Problem text, both
 * set by the caller. Every other column is optional and may be null, including the report and
 * resolution dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objectproblems as the replication code sees it.
    /// </summary>
    public interface IObjectProblem
    {
        int ElementId { get; set; }
        string Problem { get; set; }
        string ProblemType { get; set; }
        DateTime? DateReported { get; set; }
        string Status { get; set; }
        string ProblemNotes { get; set; }
        string ReportedBy { get; set; }
        string ResolvedBy { get; set; }
        DateTime? DateResolved { get; set; }
        string Version { get; set; }
        string ResolverNotes { get; set; }
        string Priority { get; set; }
        string Severity { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objectproblems.
    /// </summary>
    [Table("t_objectproblems")]
    public partial class ObjectProblem : IObjectProblem
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        /// <summary>
        /// The Problem text is part of the key. Entity Framework rejects changing a key value on a
        /// tracked entity, so renaming a problem means removing the row and adding a new one.
        /// </summary>
        [Key, Column("Problem", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Problem { get; set; }
        public string ProblemType { get; set; }
        public DateTime? DateReported { get; set; }
        public string Status { get; set; }
        public string ProblemNotes { get; set; }
        public string ReportedBy { get; set; }
        public string ResolvedBy { get; set; }
        public DateTime? DateResolved { get; set; }
        public string Version { get; set; }
        public string ResolverNotes { get; set; }
        public string Priority { get; set; }
        public string Severity { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: only an Element or null is accepted, and other IElement types throw.
        /// </summary>
        IElement IObjectProblem.Element { get => Element; set => Element = (Element)value; }
    }
}
