using System;
using System.Net.Http;
using System.Threading;
using Brisaro.Common.IdentityHelpers;
using Brisaro.DataContracts.ResponseTypes;
using Brisaro.DataContracts.Stripe;
using brisaro.Common.Droid.Notifications;
using DraveLio;
using DraveLio.Common.CustomControl;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using DraveLio.Common.Views;
using DraveLio_Provider.Models;
using Xamarin.Forms;
using Xunit;

namespace NextdoorKid.Tests
{
    public class MoreJobsTests
    {
        /// <summary>
        /// Register creates the server account with the customer's email, the name Ann Lee and the
        /// home address. Logging out afterwards leaves an account to sign back in to.
        /// </summary>
        static Customer LoggedOutCustomer()
        {
            var c = new Customer();
            c.Register();
            c.Tap(Strings.LogoutBtnText);
            return c;
        }

        static void Show(Customer c, Page page) => c.Main(() => Application.Current.MainPage.Navigation.PushModalAsync(page));

        [Fact]
        public void Push_tokens_reach_the_server_and_push_messages_are_logged()
        {
            using var c = new Customer();
            Assert.Contains("OnResume", c.Screen);
            Assert.Contains("True", c.Screen);
            c.Register();
            var token = c.Main(() => TokenConstant.Token);
            Assert.False(string.IsNullOrEmpty(token));
            using var http = new HttpClient();
            Assert.Contains(token, http.GetStringAsync(Program.AUTH_URL + "/debug/accounts").GetAwaiter().GetResult());
            Assert.Contains("Message: Hello there", c.Do("push Hello there"));
            // A push with no text must not crash and is logged with an empty message.
            var screen = c.Do("push");
            Assert.DoesNotContain("FATAL", screen);
            Assert.Contains("From: push Message:", screen);
        }

        [Fact]
        public void A_web_view_sign_in_signs_the_person_in()
        {
            using var c = LoggedOutCustomer();
            Show(c, new ContentPage { Content = new CustomWebView(AuthenticationModel.AuthUrl(false)) });
            c.Tap(c.Email);
            Assert.True(c.Main(() => AuthenticationModel.IsLoggedIn));
            // The server builds the name at registration by joining the first and last names.
            Assert.Equal("Ann Lee", c.Main(() => AuthenticationModel.DevUser.Name));
        }

        [Fact]
        public void The_login_form_signs_a_registered_user_in_and_refuses_an_unknown_one()
        {
            using var c = LoggedOutCustomer();
            Show(c, c.Main(() => new LoginForm()));
            c.Type(Strings.username, "nobody@example.test");
            c.Type(Strings.password, "secret");
            c.Tap(Strings.Login);
            Assert.True(c.Phone.WaitFor("No registered user has that email."), c.Screen);
            Assert.False(c.Main(() => AuthenticationModel.IsLoggedIn));
            c.Tap(Strings.Okay);
            c.Do("back");

            Show(c, new ContentPage { Title = "Below" });
            Show(c, c.Main(() => new LoginForm()));
            c.Do("back");
            c.Type(Strings.username, c.Email);
            c.Tap(Strings.Login);
            Assert.True(c.Main(() => AuthenticationModel.IsLoggedIn));
            // After the login the page beneath the form is showing, which means the form has
            // closed itself.
            Assert.Contains("ContentPage - Below", c.Screen);
        }

        [Fact]
        public void The_login_forms_Google_image_opens_the_outside_sign_in()
        {
            using var c = LoggedOutCustomer();
            Show(c, c.Main(() => new LoginForm()));
            Assert.Contains("authorize?response_type=token&client_id=YOUR_AUTH0_CLIENT_ID&connection=Google", c.Tap("image googleBtn.png"));
        }

        [Fact]
        public void Stripe_Connect_posts_the_access_token_and_reports_a_failed_post()
        {
            using var c = new Customer();
            c.Register();
            BaseResponse response = null;
            var done = new ManualResetEventSlim();
            // The event is raised when a callback finishes. The test waits up to ten seconds for
            // each one.
            StripeProvider.StripeCallbackFinished += (s, e) => { response = e.BaseResponse; done.Set(); };
            c.Main(() => { StripeProvider.HandleCallback(new StripeConnectReturn()); return 0; });
            Assert.True(done.Wait(10000));
            Assert.False(response.IsError, response.Message);

            done.Reset();
            var api = Program.STRIPE_CONNECT_API;
            Program.STRIPE_CONNECT_API = "https://127.0.0.1:9/stripe/connect";
            try { c.Main(() => { StripeProvider.HandleCallback(new StripeConnectReturn()); return 0; }); Assert.True(done.Wait(10000)); }
            finally { Program.STRIPE_CONNECT_API = api; }
            Assert.True(response.IsError);
            Assert.Contains("refused", response.Message);
        }

        [Fact]
        public void The_MIVOBEX_page_counts_its_clicks()
        {
            using var c = new Customer();
            var button = c.Main(() => (Button)new MIVOBEX.MIVOBEX().Content);
            c.Main(() => { button.SendClicked(); button.SendClicked(); return 0; });
            Assert.Equal("Clicked: 1", button.Text);
        }

        [Fact]
        public void Extensions_count_seconds_and_milliseconds_since_the_epoch()
        {
            var day = new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            // Midnight on 1970-01-02 UTC is one day after the epoch: 86,400 seconds, or 86,400,000
            // milliseconds.
            Assert.Equal(86400, day.SecondsSinceUnixEpoch_UTC());
            Assert.Equal(86400000, day.MilliSecondsSinceUnixEpoch_UTC());
        }
    }
}
