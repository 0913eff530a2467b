using System;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    /// <summary>
    /// A job as its customer sees it in the upcoming jobs list.
    /// </summary>
    [DataContract]
    public class CustomerJob
    {
        [DataMember] public DateTime StartDt { get; set; }
        [DataMember] public string JobDescription { get; set; }
        [DataMember] public string ProviderName { get; set; }
        [DataMember] public decimal JobAmount { get; set; }
        [DataMember] public string JobSizeDescription { get; set; }
    }
}
