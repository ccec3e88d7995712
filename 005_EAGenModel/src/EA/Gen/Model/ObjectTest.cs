/*
 * Pairs the replication interface for t_objecttests rows with the class that maps them. Each row
 * is keyed by Object_ID, the Test name and the integer TestClass together, and the caller supplies
 * all three. The remaining columns are strings or a nullable run date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_objecttests as the replication code sees it.
    /// </summary>
    public interface IObjectTest
    {
        int ElementId { get; set; }
        string Test { get; set; }
        int TestClass { get; set; }
        string TestType { get; set; }
        string Notes { get; set; }
        string InputData { get; set; }
        string AcceptanceCriteria { get; set; }
        string Status { get; set; }
        DateTime? DateRun { get; set; }
        string Results { get; set; }
        string RunBy { get; set; }
        string CheckBy { get; set; }
        IElement Element { get; set; }
    }

    /// <summary>
    /// Entity of the table t_objecttests.
    /// </summary>
    [Table("t_objecttests")]
    public partial class ObjectTest : IObjectTest
    {
        [Key, Column("Object_ID", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ElementId { get; set; }
        [Key, Column("Test", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string Test { get; set; }
        /// <summary>
        /// An int part of the key. The same test name may recur on one element once for each
        /// TestClass value, and unlike the string key parts this one can never be null.
        /// </summary>
        [Key, Column("TestClass", Order = 2), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int TestClass { get; set; }
        public string TestType { get; set; }
        public string Notes { get; set; }
        public string InputData { get; set; }
        public string AcceptanceCriteria { get; set; }
        public string Status { get; set; }
        public DateTime? DateRun { get; set; }
        public string Results { get; set; }
        public string RunBy { get; set; }
        public string CheckBy { get; set; }
        public virtual Element Element { get; set; }
        /// <summary>
        /// Casts on set: only an Element or null can be assigned through the interface.
        /// </summary>
        IElement IObjectTest.Element { get => Element; set => Element = (Element)value; }
    }
}
