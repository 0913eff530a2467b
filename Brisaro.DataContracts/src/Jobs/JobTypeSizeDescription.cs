/*
 * A join row tying one job type to one job size and the rate charged for that pairing, with its
 * own description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    [DataContract]
    public class JobTypeSizeDescription : IEntity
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
        
        /// <summary>
        /// Only the type is referenced by id alone; the size and rate each carry both an id and a
        /// navigation object, so they can travel with this row when loaded.
        /// </summary>
        [DataMember]
        public long JobTypeId { get; set; }

        [DataMember]
        public long JobSizeId { get; set; }

        [DataMember]
        public JobSize JobSize { get; set; }

        /// <summary>
        /// Description is capped at 100 characters, the same limit as JobSize.Description.
        /// </summary>
        [StringLength(100)]
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public long JobRateId { get; set; }

        [DataMember]
        public JobRate JobRate { get; set; }
    }
}
