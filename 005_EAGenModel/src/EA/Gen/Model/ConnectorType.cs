/*
 * Maps t_connectortypes as a lookup of connector type codes and descriptions; the code is the key,
 * supplied by the caller rather than the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EA.Gen.Model
{
    /// <summary>
    /// Entity of the table t_connectortypes.
    /// </summary>
    [Table("t_connectortypes")]
    public partial class ConnectorType
    {
        [Key, Column("Connector_Type"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string ConnectorTypeCode { get; set; }
        public string Description { get; set; }
    }
}
