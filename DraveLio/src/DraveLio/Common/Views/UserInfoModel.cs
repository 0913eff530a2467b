/*
 * Loads the signed-in user's profile from the service with the session token and stores it in the
 * bindable Profile property, so bound labels update when the reply arrives. A failure sets Message
 * instead and leaves Profile as it was. The shared device user must already be set, because its
 * Token is read when the request starts.
 */
using Brisaro.Common.IdentityHelpers;
using Brisaro.DataContracts.Users;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using DraveLio_Provider.Service;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    /// <summary>
    /// The signed-in user's profile as the service reports it.
    /// </summary>
    public class UserInfoModel : BaseModel
    {
        /// <summary>
        /// The default is null, so bound views show nothing until a successful reply sets it.
        /// </summary>
        public static readonly BindableProperty ProfileProperty = BindableProperty.Create("Profile", typeof(IUserProfileInfo), typeof(UserInfoModel), null);

        public IUserProfileInfo Profile
        {
            get { return (IUserProfileInfo)GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }

        public void GetUserProfileInfo()
        {
            IsBusy = true;
            // The handler removes itself when the reply arrives, which keeps one handler per
            // request.
            svc.GetUserProfileInfoCompleted += Svc_GetUserProfileInfoCompleted;
            svc.GetUserProfileInfoAsync(AuthenticationModel.DevUser.Token);
        }

        void Svc_GetUserProfileInfoCompleted(object sender, GetUserProfileInfoCompletedEventArgs e)
        {
            svc.GetUserProfileInfoCompleted -= Svc_GetUserProfileInfoCompleted;
            IsBusy = false;
            if (e.Error != null)
            {
                Serilog.Log.Error(e.Error, "UserInfoModel.GetUserProfileInfo");
                Message = Strings.ErrorReceivingFromService;
                return;
            }
            // A reply with no transport error can still carry an error that the service reports
            // inside its result.
            if (e.Result.IsError)
            {
                Message = e.Result.Message;
                return;
            }
            Profile = e.Result.Result;
        }
    }
}
