/*
 * Maps t_connectortag rows and exposes them through IConnectorTag. The key is a database identity,
 * so a new tag starts with a value from TemporaryId.Next(). That value serves until SaveChanges
 * reads back the number the database assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Row of t_connectortag as the replication code sees it.
    /// </summary>
    public interface IConnectorTag : IGuid
    {
        int Id { get; set; }
        int? ConnectorId { get; set; }
        string Property { get; set; }
        string Value { get; set; }
        string Notes { get; set; }
        IConnector Connector { get; set; }
    }

    /// <summary>
    /// Entity of the table t_connectortag.
    /// </summary>
    [Table("t_connectortag")]
    public partial class ConnectorTag : IConnectorTag
    {
        public ConnectorTag()
        {
            Id = TemporaryId.Next();
        }

        [Key, Column("PropertyID"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// ConnectorId is stored in the column named ElementID, so SQL written against the table
        /// must use that name.
        /// </summary>
        [Column("ElementID")]
        public int? ConnectorId { get; set; }
        public string Property { get; set; }
        [Column("VALUE")]
        public string Value { get; set; }
        [Column("NOTES")]
        public string Notes { get; set; }
        [Column("ea_guid")]
        public string GUID { get; set; }
        public virtual Connector Connector { get; set; }
        /// <summary>
        /// The setter casts, so an IConnector of another class throws InvalidCastException.
        /// </summary>
        IConnector IConnectorTag.Connector { get => Connector; set => Connector = (Connector)value; }
    }
}
