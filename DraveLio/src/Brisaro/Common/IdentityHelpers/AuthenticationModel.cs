/*
 * Holds the signed-in device user and drives sign-in through an Auth0 service, a token callback,
 * an access code, or a user name and password. Each successful path asks an NKServiceClient for
 * the DeviceUser, stores it through the static DevUser property (which saves it with
 * SaveAndRetrieveInfo), and then calls FinishLogin. FinishLogin saves the user again, raises
 * OnLogin, may open registration and updates device information in the background. Static members
 * act on Model, the instance most recently constructed or assigned. The alreadyWentThroughLogin
 * flag stops Login from opening sign-in again until a user is assigned or a step fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraveLio_Provider.Service;
using DraveLio.Common.Helpers;
using DraveLio.Common.IdentityHelpers;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using DraveLio.Common.Views;
using Brisaro.DataContracts.Users;
using Xamarin.Forms;

namespace Brisaro.Common.IdentityHelpers
{
	public class AuthenticationModel: BaseModel
	{
        public static readonly BindableProperty OnLoginProperty = BindableProperty.Create(
            propertyName: "OnLoginProperty",
            returnType: typeof(Boolean),
            declaringType: typeof(AuthenticationModel),
            defaultValue: false);

        public static readonly BindableProperty DevUserProperty = BindableProperty.Create(
            propertyName: "DevUserPropertyName",
            returnType: typeof(DeviceUser),
            declaringType: typeof(AuthenticationModel),
            defaultValue: new DeviceUser());


        /// <summary>
        /// Backing field for Model. The constructor overwrites it, so creating any new
        /// AuthenticationModel replaces the shared instance.
        /// </summary>
        static AuthenticationModel model = null;

        public static AuthenticationModel Model
        {
            get
            {
                if (model == null)
                {
                    model = new AuthenticationModel();
                }

                return model;
            }

            set
            {
                model = value;
            }
        }


        /// <summary>
        /// Guards Login. It is true while a sign-in runs or a callback is being handled, and is
        /// cleared by the DevUser setter and by failed service or callback steps.
        /// </summary>
        bool alreadyWentThroughLogin = false;

        public static bool IsProvider { get; set; }

        public AuthenticationModel()
        {
            model = this;
        }

        public static Boolean IsLoggedIn
        {
            get
            {

                // DevUser reads through the devUser getter, which replaces null with a new
                // DeviceUser, so the result turns on the Token alone.
                return DevUser != null && !String.IsNullOrWhiteSpace(DevUser.Token);


            }
        }

        public static string IdToken
        {
            get
            {
                return DraveLio.Common.Helpers.Settings.IdToken;



            }
        }

        public Boolean OnLogin
        {
            get { return (Boolean)GetValue(OnLoginProperty); }
            set { SetValue(OnLoginProperty, value); }
        }

        public static DeviceUser DevUser
        {
            get { return Model.devUser; }
            set
            {
                Model.devUser = value;
                // Assigning any user, even null, re-arms Login so that its next call opens sign-in
                // again.
                Model.alreadyWentThroughLogin = false;
            }
        }
        public DeviceUser devUser
        {
            get
            {
                // A cleared value, as after Logout, is replaced with a fresh DeviceUser, so this
                // getter never returns null.
                if (GetValue(DevUserProperty) == null)
                {
                    SetValue(DevUserProperty, new DeviceUser());
                }

                return (DeviceUser)GetValue(DevUserProperty);
            }

            set
            {
                SetValue(DevUserProperty, value);
                // Saves the static DevUser, which reads Model's value back through the getter.
                // When this instance is Model, a null assignment is therefore saved as the new
                // empty DeviceUser.
                new SaveAndRetrieveInfo().SaveUser(DevUser);

            }
        }

        public Boolean NeedToPop { get; set; }

        public void Login(Boolean isProvider)
        {
            // Skips while a sign-in or callback is already being handled.
            if (alreadyWentThroughLogin)
                return;

            var auth0Service = DependencyService.Get<IAuth0Service>();



            // Removed before being added, so repeated logins run the completion handler once.
            auth0Service.AuthenticationFinished -= Auth0_AuthenticationFinished;
            auth0Service.AuthenticationFinished += Auth0_AuthenticationFinished;
            auth0Service.Login();




        }

        void Auth0_AuthenticationFinished(object sender, Auth0EventArgs e)
        {
            GetUser_Auth0(e.User);
        }


        void GetUser_Auth0(Auth0User_Xam user)
        {
            var svc = NKServiceConfig.GetService();

            // GetService returns a new client on every call, so this handler fires once for this
            // request.
            svc.GetUser_Auth0Completed += Svc_GetUser_Auth0Completed;
            svc.GetUser_Auth0Async(user);
        }

        void Svc_GetUser_Auth0Completed(object sender, GetUser_Auth0CompletedEventArgs e)
        {
            IsBusy = false;

            if (e.Error != null)
            {
                Serilog.Log.Error(e.Error, "AuthenticationModel.Svc_GetUser_Auth0Completed");
                alreadyWentThroughLogin = false;
                Message = DraveLio.Common.Resources.Strings.ErrorReceivingFromService;
                return;
            }

            // Service errors keep the current user and only show a message; login is not finished,
            // so a later Login call can start the sign-in again.
            if (e.Result.IsError)
            {
                alreadyWentThroughLogin = false;
                this.Message = e.Result.Message;
                return;
            }

            // Through the static setter this saves the user and clears alreadyWentThroughLogin
            // before FinishLogin saves it again.
            AuthenticationModel.DevUser = e.Result.Result;
            this.FinishLogin();
        }

        static void LoginPage_Finished(object sender, EventArgs e)
        {

            // Navigation must run on the UI thread. The handler then detaches itself; the cast
            // throws if the sender is not a LoginWebPage.
            Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PopModalAsync());




            ((LoginWebPage)sender).Finished -= LoginPage_Finished;
        }


        public static string AuthUrl(Boolean isProvider)
        {
            IsProvider = isProvider;
            // The placeholders are out of order: {1} is AUTH_URL, {0} the state and {2} the flag.
            // bool.ToString gives True or False, so isProvider true ends the query with
            // isProvider=True. The method also records IsProvider for later refresh failures.
            return String.Format("{1}/Authentication/Index?state={0}&isProvider={2}", Program.State, Program.AUTH_URL, IsProvider.ToString());
        }

        public Boolean CheckSavedInfo()
        {
            var sv = new SaveAndRetrieveInfo();

            var user = sv.GetUser();
            // A whitespace-only Token counts as saved here, unlike in CheckAuthentication, which
            // needs a non-blank Token.
            if (user != null && user.Token != null)
            {
                // Writes through the field model (this or a later instance) and its devUser
                // setter. The user is saved again without resetting alreadyWentThroughLogin.
                model.devUser = user;
                return true;
            }

            return false;
        }

        public event EventHandler RegisterBtnClicked;
        void OnRegisterBtnClick(object sender, EventArgs e)
        {
            RegisterBtnClicked?.Invoke(sender, e);
        }

        public static void Register(object sender, EventArgs e)
        {
            // Handlers must be attached to the Model instance, because this static entry raises
            // only that instance's event.
            Model.OnRegisterBtnClick(sender, e);
        }

        public static void Logout()
        {
            new SaveAndRetrieveInfo().DeleteOnLogout();
            var auth0Service = DependencyService.Get<IAuth0Service>();
            auth0Service.Logout();
            // The getter turns this null into a new DeviceUser and the setter saves that
            // replacement, so IsLoggedIn then depends on its Token.
            Model.devUser = null;

        }

        public void RefreshUser(string token)
        {
            var svc = NKServiceConfig.GetService();

            svc.RefreshUserInfoCompleted += Svc_RefreshUserInfoCompleted;

            svc.RefreshUserInfoAsync(token, false);
        }

        void Svc_RefreshUserInfoCompleted(object sender, RefreshUserInfoCompletedEventArgs e)
        {
            // A transport failure drops the user and starts a fresh sign-in. A service-reported
            // error below only drops the user.
            if (e.Error != null)
            {
                DevUser = null;
                Login(IsProvider);
                return;
            }

            if (e.Result.IsError)
            {
                DevUser = null;

                return;

            }

            // Success replaces the user, which re-arms Login, and refreshes device information
            // without going through FinishLogin.
            DevUser = e.Result.Result;
            UpdateDeviceInfo();
        }

        public void CheckAuthentication(Boolean isProvider)
        {
            IsProvider = isProvider;
            // Example: a DevUser with a Token but a blank Name is refreshed with that token. A
            // blank in-memory Token and a saved user with one is refreshed with the saved token.
            // Otherwise sign-in starts. A user with both Token and Name causes no action.
            if (DevUser == null || !IsLoggedIn || String.IsNullOrWhiteSpace(Model.devUser.Name))
            {

                if (DevUser != null && !String.IsNullOrWhiteSpace(DevUser.Token))
                {
                    RefreshUser(DevUser.Token);
                }
                else
                {
                    var sv = new SaveAndRetrieveInfo();
                    var user = sv.GetUser();

                    if (user != null && !String.IsNullOrWhiteSpace(user.Token))
                    {
                        RefreshUser(user.Token);
                    }
                    else
                    {
                        Login(isProvider);

                    }
                }
            }
        }

        public void GetUserByAccessCode(string code)
        {
            var svc = NKServiceConfig.GetService();
            svc.GetAuth0User_FromCodeCompleted += Svc_GetAuth0User_FromCodeCompleted;

            svc.GetAuth0User_FromCodeAsync(code);

        }


        /// <summary>
        /// On failure this leaves IsBusy and alreadyWentThroughLogin as they are and only sets
        /// Message.
        /// </summary>
        void Svc_GetAuth0User_FromCodeCompleted(object sender, GetAuth0User_FromCodeCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Serilog.Log.Error(e.Error, "ReturnFromAccessCode");

                Message = Strings.ErrorReceivingFromService;
                return;
            }

            if (e.Result.IsError)
            {
                Message = e.Result.Message;
                return;
            }
            // The response carries both the DeviceUser and the Auth0 user. The DeviceUser is
            // stored first so that FinishLogin saves it.
            AuthenticationModel.DevUser = e.Result.DevUser;


            this.AuthUser = e.Result.Result;
            this.FinishLogin();

        }

        public Auth0User_Xam AuthUser { get; set; }

        public void HandleAuthCallback(string fragment)
        {



            // Set before parsing so a later Login call will not open sign-in a second time for
            // this callback; a refused callback clears it again.
            alreadyWentThroughLogin = true;
            if (fragment != null)
            {
                // Cleared when Svc_GetUser_Auth0Completed runs.
                Model.IsBusy = true;

                // Example: access_token=abc&state=7 gives {access_token: abc, state: 7}. A pair
                // without '=' makes keyValue[1] throw, a repeated key makes Add throw, and for
                // a=b=c only b is kept.
                var pairs = fragment.Split('&');

                Dictionary<string, string> query = new Dictionary<string, string>();
                foreach (var pair in pairs)
                {
                    var keyValue = pair.Split('=');
                    query.Add(keyValue[0], keyValue[1]);
                }



                HandleAuthCallback(query);


            }
        }

        public void HandleAuthCallback(Dictionary<String, String> query)
        {
            // Set again because this overload can be called directly with a query that is already
            // parsed.
            alreadyWentThroughLogin = true;
            string accessToken = null;
            // Missing keys leave the variables null, so an absent state fails the check below.
            query.TryGetValue("access_token", out accessToken);

            string expiresIn = null;
            query.TryGetValue("expires_in", out expiresIn);

            string idToken = null;
            query.TryGetValue("id_token", out idToken);

            string tokenType = null;
            query.TryGetValue("token_type", out tokenType);

            string state = null;
            query.TryGetValue("state", out state);

            string refreshToken = null;
            query.TryGetValue("refresh_token", out refreshToken);

            var expectedState = Convert.ToString(Program.State);
            // The state must equal Program.State's string form exactly (ordinal, case-sensitive).
            // An empty expected state refuses every callback.
            if (String.IsNullOrEmpty(expectedState) || !String.Equals(state, expectedState, StringComparison.Ordinal))
            {
                alreadyWentThroughLogin = false;
                throw new Exception("Not logged in");
            }

            // Stored before the access-token check, so a callback with a matching state but a
            // blank access token still overwrites both saved tokens before throwing.
            DraveLio.Common.Helpers.Settings.AccessToken = accessToken;
            DraveLio.Common.Helpers.Settings.IdToken = idToken;

            if (String.IsNullOrWhiteSpace(accessToken))
            {
                alreadyWentThroughLogin = false;
                throw new Exception("Not logged in");
            }

            // Only the access and id tokens go to the service lookup.
            var auth0User = new Auth0User_Xam();
            auth0User.AccessToken = accessToken;
            auth0User.IdToken = idToken;

            this.GetUser_Auth0(auth0User);



        }

        public void GetUser(string userName, string password)
        {
            IsBusy = true;
            svc.GetUserCompleted += Svc_GetUserCompleted;
            svc.GetUserAsync(userName, password);
        }

        void Svc_GetUserCompleted(object sender, GetUserCompletedEventArgs e)
        {



            IsBusy = false;

            // Detached here so that a later GetUser call on the same client does not run this
            // handler twice.
            svc.GetUserCompleted -= this.Svc_GetUserCompleted;
            if (e.Error != null)
            {
                // Transport errors show the exception's own message, not the localized service
                // error string used by the Auth0 paths.
                this.Message = e.Error.Message;
            }
            else if (e.Result.IsError)
            {

                this.Message = e.Result.Message;

            }
            else
            {

                AuthenticationModel.DevUser = e.Result.Result;

                this.FinishLogin();

            }
        }

        void FinishLogin()
        {
            try
            {
                var save = new SaveAndRetrieveInfo();


                // Saved again after the DevUser setter already saved it; both writes hold the same
                // user.
                save.SaveUser(DevUser);


                OnLogin = true;



                // The registration page is pushed modally on the UI thread. Device information is
                // updated either way.
                if (DevUser.NeedsToRegister)
                {
                    Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushModalAsync(new RegistrationView()));
                }


                UpdateDeviceInfo();






            }
            catch (Exception ex)
            {
                // A failure in saving, in the OnLogin change or in queuing navigation is logged
                // here and goes no further up to the completion handlers.
                Serilog.Log.Error(ex, "finish login error: {error}", ex.Message);

            }
        }

        static async void UpdateDeviceInfo()
        {

            // The update runs on a thread-pool task with its own catch, so its errors never reach
            // the caller. Being async void, this method returns to callers before the update ends.
            var t = new Task(() =>
            {
                try
                {
                    new DeviceInformation().UpdateDeviceInformation();
                }
                catch (Exception ex)
                {

                }
            });

            t.Start();

            await t;
        }


    }
}
