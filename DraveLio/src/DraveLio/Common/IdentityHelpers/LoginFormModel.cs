using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.Infrastructure;
using Xamarin.Forms;

namespace DraveLio.Common.IdentityHelpers
{
    /// <summary>
    /// User name and password sign-in through the shared authentication model.
    /// </summary>
    public class LoginFormModel : BaseModel
    {
        public static readonly BindableProperty UsernameProperty = BindableProperty.Create("Username", typeof(string), typeof(LoginFormModel), null);

        public static readonly BindableProperty PasswordProperty = BindableProperty.Create("Password", typeof(string), typeof(LoginFormModel), null);

        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            set { SetValue(UsernameProperty, value); }
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// Raised once the attempt has ended, with the user or the message already set on the
        /// authentication model.
        /// </summary>
        public event EventHandler LoginFinished;

        public void ExternalLogin(string provider)
        {
            DependencyService.Get<IAuth0Service>().SocialLogin(provider);
        }

        /// <summary>
        /// Completes when the attempt ends. The reply handler clears busy before it sets the user or
        /// the message, so the end is reported from the main thread after that handler has run.
        /// </summary>
        public Task OnLoginClick()
        {
            var auth = AuthenticationModel.Model;
            var finished = new TaskCompletionSource<bool>();
            PropertyChangedEventHandler busyChanged = null;
            busyChanged = (s, e) =>
            {
                if (e.PropertyName != IsBusyProperty.PropertyName || auth.IsBusy)
                    return;
                auth.PropertyChanged -= busyChanged;
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoginFinished?.Invoke(this, EventArgs.Empty);
                    finished.SetResult(true);
                });
            };
            auth.PropertyChanged += busyChanged;
            auth.GetUser(Username, Password);
            return finished.Task;
        }
    }
}
