using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Users
{
    /// <summary>
    /// Tokens handed back by the sign-in page, sent to the service to find the device user.
    /// </summary>
    [DataContract]
    public class Auth0User_Xam
    {
        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public string IdToken { get; set; }
    }
}
