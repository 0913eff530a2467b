using System;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.CustomControl;
using DraveLio.Common.Infrastructure;
using Xamarin.Forms;

namespace DraveLio.Common.IdentityHelpers
{
    /// <summary>
    /// Shows the sign-in page in a web view; Finished is raised once the sign-in has completed.
    /// </summary>
    public class LoginWebPage : ContentPage
    {
        public event EventHandler Finished;

        public LoginWebPage()
        {
            Content = new CustomWebView(AuthenticationModel.AuthUrl(Program.IsProvider));
            AuthenticationModel.Model.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == AuthenticationModel.OnLoginProperty.PropertyName && AuthenticationModel.Model.OnLogin)
                    Finished?.Invoke(this, EventArgs.Empty);
            };
        }
    }
}
