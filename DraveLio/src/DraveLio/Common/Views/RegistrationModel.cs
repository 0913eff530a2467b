/*
 * Registers the signed-in person. CreateUser sends the form values and the home address to the
 * service with the session token. The completion handler then either sets Message for the page to
 * show or replaces the shared device user with the reply's user. SubId comes from the current
 * device user, so a device user must already be set before CreateUser runs.
 */
using Brisaro.Common.IdentityHelpers;
using Brisaro.DataContracts.Users;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using DraveLio_Provider.Service;
using Location = Brisaro.DataContracts.Location.Location;

namespace DraveLio.Common.Views
{
    /// <summary>
    /// The registration form's values; CreateUser registers the signed-in person with them.
    /// </summary>
    public class RegistrationModel : BaseModel
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        /// <summary>
        /// Created up front so the registration form can bind straight to its nested address
        /// fields.
        /// </summary>
        public Location HomeLocation { get; set; } = new Location();

        /// <summary>
        /// The reply's user replaces the signed-in one, which no longer needs to register.
        /// </summary>
        public void CreateUser()
        {
            IsBusy = true;
            var user = new User
            {
                FirstName = FirstName,
                MiddleName = string.Empty,
                LastName = LastName,
                Email = Email,
                MobilePhone = MobilePhone,
                SubId = AuthenticationModel.DevUser.SubId
            };
            // The handler removes itself on the reply, so each request leaves no handler behind.
            svc.CreateUserCompleted += Svc_CreateUserCompleted;
            svc.CreateUserAsync(AuthenticationModel.DevUser.Token, user, HomeLocation);
        }

        void Svc_CreateUserCompleted(object sender, CreateUserCompletedEventArgs e)
        {
            svc.CreateUserCompleted -= Svc_CreateUserCompleted;
            // Busy is cleared before the outcome is set, on every path.
            IsBusy = false;
            if (e.Error != null)
            {
                Serilog.Log.Error(e.Error, "RegistrationModel.CreateUser");
                Message = Strings.ErrorReceivingFromService;
                return;
            }
            if (e.Result.IsError)
            {
                Message = e.Result.Message;
                return;
            }
            // Setting DevUser is the change RegistrationView watches for before it closes itself.
            AuthenticationModel.DevUser = e.Result.Result;
        }
    }
}
