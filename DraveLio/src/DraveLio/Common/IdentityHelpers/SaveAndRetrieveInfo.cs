using Brisaro.DataContracts.Users;
using DraveLio.Common.DependencyServices;
using DraveLio.Common.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DraveLio.Common.IdentityHelpers
{
    /// <summary>
    /// Keeps the signed-in device user as JSON in a file, so it outlives a restart.
    /// </summary>
    public class SaveAndRetrieveInfo
    {
        const string UserFile = "DeviceUser.json";

        readonly IWorkWithFiles files = DependencyService.Get<IWorkWithFiles>();

        public void SaveUser(DeviceUser user)
        {
            files.SaveFile(JsonConvert.SerializeObject(user), UserFile);
        }

        /// <summary>
        /// Null when no user was saved.
        /// </summary>
        public DeviceUser GetUser()
        {
            var json = files.ReadFile(UserFile);
            return json == null ? null : JsonConvert.DeserializeObject<DeviceUser>(json);
        }

        public void DeleteOnLogout()
        {
            files.DeleteFile(UserFile);
            Settings.AccessToken = null;
            Settings.IdToken = null;
        }
    }
}
