using System;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Jobs
{
    /// <summary>
    /// Reply to a job booking request. Only members marked DataMember go over the wire, so a new
    /// field needs the attribute too.
    /// </summary>
    [DataContract]
    public class JobResponse
    {
        /// <summary>
        /// Property Successful
        /// </summary>
        [DataMember]
        public bool Successful { get; set; }

        /// <summary>
        /// Property StartDateTime
        /// </summary>
        [DataMember]
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Property Message
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Property JobId
        /// </summary>
        [DataMember]
        public long JobId { get; set; }
        
        /// <summary>
        /// Carries no DataMember range or precision rule, so any decimal value, including zero or
        /// negative, passes as sent.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }
    }
}
