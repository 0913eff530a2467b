/*
 * A serialized data contract for a customer's new job order, saying where, what kind, when, for
 * which customer and how large, with the location carried as a nested Location contract.
 */
using System;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    /// <summary>
    /// A new job as the customer orders it.
    /// </summary>
    [DataContract]
    public class JobRequest
    {
        [DataMember] public Location.Location JobLocation { get; set; }
        [DataMember] public JobType JobType { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public DateTime StartDateTime { get; set; }
        [DataMember] public string CustomerIdentifier { get; set; }
        [DataMember] public JobTypeSizeDescription SizeDescription { get; set; }
    }
}
