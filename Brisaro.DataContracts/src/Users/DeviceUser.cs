using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Users
{
    /// <summary>
    /// The signed-in person as the device keeps it: Token identifies the session to the service.
    /// </summary>
    [DataContract]
    public class DeviceUser
    {
        [DataMember]
        public long UserId { get; set; }

        [DataMember]
        public string SubId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public bool NeedsToRegister { get; set; }
    }
}
