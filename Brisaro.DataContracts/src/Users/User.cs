/*
 * A serialized user record. Registration fills only the names, email, mobile phone and SubId
 * before it sends the record to the service's user-creation call. The other members travel at
 * their defaults unless a caller sets them: zero IDs, an empty Guid, a null Timestamp and a null
 * Birthday.
 */
using System;
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Users
{
    /// <summary>
    /// The IUser sent when a person registers.
    /// </summary>
    [DataContract]
    public class User : IUser
    {
        [DataMember] public long ID { get; set; }
        [DataMember] public Guid ReplicationID { get; set; }
        [DataMember] public byte[] Timestamp { get; set; }
        [DataMember] public DateTime CreatedDT { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string MiddleName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public long LocationID { get; set; }
        [DataMember] public string MobilePhone { get; set; }
        [DataMember] public string Phone { get; set; }
        /// <summary>
        /// Nullable, so a user with no birthday is sent as null rather than as a placeholder date.
        /// </summary>
        [DataMember] public DateTime? Birthday { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public bool IsApproved { get; set; }
        [DataMember] public string SubId { get; set; }
        [DataMember] public string StripeIdentifier { get; set; }
    }
}
