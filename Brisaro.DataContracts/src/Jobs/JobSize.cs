/*
 * A stored job size with a short name, a description and the list of JobRate rows priced for it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brisaro.DataContracts.Jobs
{
    [DataContract]
    public class JobSize : IEntity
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
        /// SizeName is limited to 50 characters and Description to 100; a StringLength check fails
        /// above those limits but accepts null.
        /// </summary>
        [StringLength(50)]
        [DataMember]
        public string SizeName { get; set; }

        [StringLength(100)]
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null unless the rates are loaded or assigned; when
        /// present it is serialized with the size.
        /// </summary>
        [DataMember]
        public List<JobRate> JobRates { get; set; }
    }
}
