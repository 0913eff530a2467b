/*
 * The profile values the service returns for the signed-in user. Every field is text, the star
 * rating included, so a page can show each one as given.
 */
using System.Runtime.Serialization;

namespace Brisaro.DataContracts.Users
{
    [DataContract]
    public class UserProfileInfo : IUserProfileInfo
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string MobileNumber { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string StarRating { get; set; }
    }
}
