/*
 * Shows the main menu: a header and buttons to order a job, list upcoming jobs, open the user
 * profile and log out, stacked over a background image. Each button that opens a page first passes
 * CheckAuthStatus, which starts a login when nobody is signed in and allows navigation only if
 * IsLoggedIn is true afterwards. When the page appears with no signed-in user, it either shows a
 * busy state while saved credentials exist or starts a login. The busy state is cleared when the
 * authentication model reports its OnLogin property change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using DraveLio.Common.CustomControl;
using DraveLio.Common;
using DraveLio.Common.Infrastructure;
using DraveLio_Customer.Jobs;
using DraveLio.Common.IdentityHelpers;
using System.ComponentModel;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.Views;
using DraveLio.Common.Resources;

namespace DraveLio_Customer.Views
{
    public class MainMenuPage : BaseContentPage
    {
        static MainMenuModel Model = new MainMenuModel();

        public MainMenuPage() : base(Model)
        {
            AuthenticationModel.Model.PropertyChanged += Model_PropertyChanged;

            BackgroundImage = "mow.png";
            AuthenticationModel.Model.RegisterBtnClicked += Model_RegisterBtnClicked;
            var style = new MainMenuStyle();

            // Implicit styles are keyed by the target type's full name, so any existing entry
            // under that key is removed first and Add does not hit a duplicate key.
            Resources.Remove(typeof(HeaderLabel).FullName);
            Resources.Add(style.HeaderStyle);
            Resources.Remove(typeof(MainButton).FullName);
            Resources.Add(style.MainMenuButtonStyle);

            var orderBtn = new MainButton(Strings.OrderBtnText);
            orderBtn.Clicked += OrderJobBtn_Clicked;

            var userInfoBtn = new MainButton(Strings.UserInfoBtnText);
            userInfoBtn.Clicked += UserProfileBtn_Clicked;

            var logoutBtn = new MainButton(Strings.LogoutBtnText);
            logoutBtn.Clicked += LogoutBtn_Clicked;

            var jobListBtn = new MainButton(Strings.UpcomingJobsBtnText);
            jobListBtn.Clicked += UpcomingJobBtn_Clicked;

            var menuStack = new StackLayout
            {
                Children =
                {
                    new HeaderLabel(Strings.NextdoorKid)
                    {
                        // A margin set locally on the label takes precedence over the header
                        // style's margin of 5,40,5,20.
                        Margin = new Thickness(5,15,5,20)
                    },
                    orderBtn,
                    jobListBtn,
                    userInfoBtn,
                    logoutBtn
                },
                BackgroundColor = Color.Transparent

            };


            MainLayout.Children.Add(menuStack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            MainLayout.BackgroundColor = Color.Transparent;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == AuthenticationModel.OnLoginProperty.PropertyName)
            {
                // The handler runs once: it detaches itself after the first login notification.
                AuthenticationModel.Model.PropertyChanged -= Model_PropertyChanged;

                Model.IsBusy = false;
            }
        }

        private void UpcomingJobBtn_Clicked(object sender, EventArgs e)
        {
            if (CheckAuthStatus())
            {
                var jobSummary = new ScheduledJobs(new PendingJobs());
                SharedApp.CurrentSharedApp.NavPage.Navigation.PushAsync(jobSummary);
            }
        }

        void UserProfileBtn_Clicked(object sender, EventArgs e)
        {
            if (CheckAuthStatus())
            {
                var profilePage = new UserInfoPage(new UserInfoModel());
                SharedApp.CurrentSharedApp.NavPage.PushAsync(profilePage);
            }
        }

        private async void Model_RegisterBtnClicked(object sender, EventArgs e)
        {
            // Popping to root first leaves the registration view directly above the menu.
            await SharedApp.CurrentSharedApp.NavPage.PopToRootAsync();

            await SharedApp.CurrentSharedApp.NavPage.Navigation.PushAsync(new RegistrationView());
        }

        void LogoutBtn_Clicked(object sender, EventArgs e)
        {
            AuthenticationModel.Logout();
        }

        protected override void OnAppearing()
        {
            // With no signed-in user and NeedToPop false, saved credentials show a busy state.
            // Without saved credentials, a login starts and base.OnAppearing is skipped.
            if (!AuthenticationModel.IsLoggedIn && !App.AuthenticationModel.NeedToPop)
            {
                
                if (AuthenticationModel.Model.CheckSavedInfo())
                {
                    Model.IsBusy = true;
                }
                else
                {
                    AuthenticationModel.Model.Login(Program.IsProvider);
                    return;
                }
            }

            base.OnAppearing();
        }

        private void LoginPage_Finished(object sender, EventArgs e)
        {
        }

        private bool CheckAuthStatus()
        {
            if (!AuthenticationModel.IsLoggedIn)
            {
                AuthenticationModel.Model.Login(Program.IsProvider);
            }
            // Reads the status after Login returns, so navigation goes ahead only if the user is
            // signed in by then.
            return AuthenticationModel.IsLoggedIn;
        }

        void StripeBtn_Clicked(object sender, EventArgs e)
        {
            // Passes the identity token as the id_token query parameter of the Stripe Connect
            // address.
            if (CheckAuthStatus())
                Device.OpenUri(new System.Uri(string.Format(Program.STRIPE_CONNECT_URL + "?id_token={0}", AuthenticationModel.IdToken)));
        }

        private void OrderJobBtn_Clicked(object sender, EventArgs e)
        {
            if (CheckAuthStatus())
            {
                // Each order page gets a fresh JobOrderingModel.
                var orderPage = new OrderJobPage(new JobOrderingModel());
                SharedApp.CurrentSharedApp.NavPage.PushAsync(orderPage);
            }
        }

    }
}
