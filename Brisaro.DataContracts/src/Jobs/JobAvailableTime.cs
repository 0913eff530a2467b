/*
 * A serialized data contract that carries one start time offered for a job.
 */
using System;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    [DataContract]
    public class JobAvailableTime
    {
        [DataMember] public DateTime BeginningDT { get; set; }
    }
}
