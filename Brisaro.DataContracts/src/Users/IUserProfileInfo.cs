/*
 * Profile summary fields for a user, each held as a string, StarRating included.
 */
namespace Brisaro.DataContracts.Users
{
    public interface IUserProfileInfo
    {
        string Name { get; set; }
        string Email { get; set; }
        string MobileNumber { get; set; }
        string Address { get; set; }
        string StarRating { get; set; }
    }
}
