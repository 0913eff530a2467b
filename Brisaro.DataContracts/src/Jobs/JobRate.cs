/*
 * A stored price row: Amount is the rate for one combination of job type and job size, referenced
 * by JobTypeId and JobSizeId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    /// <summary>
    /// The four IEntity members are marked Computed, so EF reads their values back from the
    /// database instead of writing them on insert or update.
    /// </summary>
    [DataContract]
    public class JobRate : IEntity
    {
        [DataMember]
        public long ID { get; set; }

        /// <summary>
        /// Property ReplicationID
        /// </summary>
        [DataMember]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public Guid ReplicationID { get; set; }

        /// <summary>
        /// The concurrency token for EF
        /// </summary>
        [DataMember]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [Timestamp]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Property CreatedDT
        /// </summary>
        [DataMember]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedDT { get; set; }

        [DataMember]
        public long JobTypeId { get; set; }

        [DataMember] 
        public long JobSizeId { get; set; }
        
        /// <summary>
        /// Decimal keeps the money value exact, so a rate of 12.10 is stored without binary
        /// rounding.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }
    }
}
