/*
 * A stored job type with a name, description, display name and the per-size descriptions that link
 * it to sizes and rates through JobTypeSizeDescription.
 */
using System;
using Brisaro.DataContracts;
using Brisaro.DataContracts.Jobs;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brisaro.DataContracts.Jobs
{
    [DataContract]
    public class JobType: IEntity
    {
        /// <summary>
        /// Property ID
        /// </summary>
        [DataMember]
        public long ID { get; set; }

        /// <summary>
        /// Property ReplicationID
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [DataMember]
        public Guid ReplicationID { get; set; }

        /// <summary>
        /// The concurrency token for EF
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [Timestamp]
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Property CreatedDT
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [DataMember]
        public DateTime CreatedDT { get; set; }

        /// <summary>
        /// JobName must be 2 to 50 characters when set: "Mo" passes, "M" fails, and null passes
        /// because StringLength ignores null.
        /// </summary>
        [StringLength(50, MinimumLength = 2)]
        [DataMember]
        public string JobName { get; set; }

        [StringLength(200, MinimumLength = 2)]
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Each entry pairs this type with one JobSize and its JobRate; the list stays null until
        /// loaded or assigned.
        /// </summary>
        [DataMember]
        public List<JobTypeSizeDescription> SizeDescriptions { get; set; }

        /// <summary>
        /// DisplayName needs at least three characters, one more than JobName, so a two-letter
        /// value valid as JobName fails here.
        /// </summary>
        [StringLength(50, MinimumLength = 3)]
        [DataMember]
        public string DisplayName { get; set; }
    }
}
