/*
 * Builds the customer app's root by marking the shared Program flag as customer side, creating the
 * authentication model and wrapping the main menu in a navigation page with its bar hidden. On
 * start it refreshes a saved user. It also relays checkout: SetOrderModel opens the order's
 * checkout address, and OnStripeSuccess raises StripeFinished with the value taken from the
 * returned fragment.
 */
using DraveLio.Common;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using DraveLio_Customer.Jobs;
using MIVOBEX;
using DraveLio.Common.Resources;
using Brisaro.Common.IdentityHelpers;
using DraveLio_Customer.Views;
using DraveLio.Common.CustomControl;
using DraveLio.Common.Views;
using DraveLio.Common.Infrastructure;
using Brisaro.DataContracts.Jobs;
using DraveLio.Common.LocationHelper;

namespace DraveLio_Customer
{
    public class App : SharedApp
    {
        public static readonly bool IsProvider = false;
        public static AuthenticationModel AuthenticationModel;
        public static MainMenuPage MainMenu;

        private static JobOrderingModel jobOrderModel;

        public App()
        {
            // Set before any model or page is built, so code that reads Program.IsProvider sees
            // the customer value.
            Program.IsProvider = App.IsProvider;
            AuthenticationModel = new AuthenticationModel();

            MainMenu = new MainMenuPage();
            NavPage = new NavigationPage(MainMenu);
            NavigationPage.SetHasNavigationBar(NavPage, false);

            MainPage = NavPage;
        }

        public void Login()
        {
            new CustomWebView(AuthenticationModel.AuthUrl(IsProvider));
        }

        protected override void OnStart()
        {
            base.OnStart();
            if(AuthenticationModel.Model.CheckSavedInfo())
            {
                AuthenticationModel.RefreshUser(AuthenticationModel.DevUser.Token);
            }

        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public static void SetOrderModel(JobOrderingModel model)
        {
            // Kept in a static field, so the model stays referenced after the page that started
            // checkout goes away.
            jobOrderModel = model;

            Device.BeginInvokeOnMainThread(() =>
            {
                Device.OpenUri(jobOrderModel.CheckoutUri);
            });
        }

        public static event EventHandler<StripeEventArgs> StripeFinished;

        public static void OnStripeSuccess(string fragment)
        {
            if (StripeFinished != null)
            {
                // Takes the text between the first and second '=', so "token=abc" gives "abc". A
                // fragment without '=' throws IndexOutOfRangeException.
                StripeFinished(new object(), new StripeEventArgs(fragment.Split('=')[1]));
            }
        }

        private void Login_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
