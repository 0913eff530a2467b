using System;
using System.Globalization;
using Brisaro.Common.IdentityHelpers;
using Brisaro.DataContracts.Jobs;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using DraveLio_Customer.Jobs;
using DraveLio_Customer.Views;
using Android.Content;
using brisaro.Common.Droid;
using brisaro.Common.Droid.dependencyServices;
using DraveLio.Common.Views;
using Xamarin.Forms;
using Xunit;

namespace NextdoorKid.Tests
{
    public class FormsTests
    {
        [Fact]
        public void App_starts_with_the_main_menu_on_a_navigation_page_and_asks_to_sign_in()
        {
            using var c = new Customer();
            var root = c.Main(() => (Application.Current.MainPage as NavigationPage)?.RootPage);
            Assert.IsType<MainMenuPage>(root);
            Assert.Contains("New account", c.Screen);
        }

        [Fact]
        public void An_intent_from_the_checkout_page_reaches_OnStripeSuccess_with_its_token()
        {
            using var c = new Customer();
            string token = null;
            // The handler is removed in finally because StripeFinished is static; otherwise it
            // would keep firing in later tests.
            EventHandler<DraveLio_Customer.StripeEventArgs> finished = (s, e) => token = e.Token;
            DraveLio_Customer.App.StripeFinished += finished;
            // Opening the URI goes through the app's intent handling, and the part after "#token="
            // must arrive as the event's token.
            try { c.Do("open brisaroc://stripe#token=abc"); }
            finally { DraveLio_Customer.App.StripeFinished -= finished; }
            Assert.Equal("abc", token);
        }

        [Fact]
        public void A_checkout_tab_recreated_after_its_process_died_stays_until_the_person_comes_back()
        {
            using var c = new Customer();
            var url = Program.AUTH_URL + "/stripe/checkout?amt=25";
            c.Main(() =>
            {
                // Clearing WebTab.Tab before starting CustomActivity with the url extra makes the
                // activity start with no tab remembered, as when it is recreated after its process
                // died.
                WebTab.Tab = null;
                var activity = SharedApplication.CurrentActivity;
                activity.StartActivity(new Intent(activity, typeof(CustomActivity)).PutExtra("url", url));
                return 0;
            });
            Assert.Contains("== Browser: " + url, c.Screen);
            Assert.Contains(c.Main(() => StandIn.Os.Current.Stack), a => a is CustomActivity);
            // Back must close the tab without a FATAL on the screen, and must take CustomActivity
            // off the activity stack.
            var screen = c.Do("back");
            Assert.DoesNotContain("FATAL", screen);
            Assert.DoesNotContain(c.Main(() => StandIn.Os.Current.Stack), a => a is CustomActivity);
        }

        [Fact]
        public void A_note_label_whose_terms_span_is_the_last_tag_shows_the_text_after_it()
        {
            using var c = new Customer();
            c.Main(() => Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = new NoteLabel("Read the <span type=terms>Terms</span> first.") }));
            c.Do("back");
            // The span becomes touchable item 1 reading "Terms", and the text " first." after the
            // last tag must still be shown.
            Assert.Contains("Read the [1 Terms] first.", c.Screen);
        }

        [Fact]
        public void HandleAuthCallback_refuses_a_wrong_or_missing_state()
        {
            using var c = new Customer();
            // One fragment carries a state that does not match and the other carries none. Both
            // must throw "Not logged in" and leave the app signed out.
            foreach (var fragment in new[] { "access_token=abc&id_token=def&state=wrong", "access_token=abc&id_token=def" })
            {
                var error = c.Main(() => Record.Exception(() => AuthenticationModel.Model.HandleAuthCallback(fragment)));
                Assert.Equal("Not logged in", error?.Message);
            }
            Assert.False(c.Main(() => AuthenticationModel.IsLoggedIn));
        }

        [Fact]
        public void ListDescriptionLabel_shortens_long_text_only()
        {
            using var c = new Customer();
            var label = c.Main(() => new ListDescriptionLabel { Text = "Mow the front and back yard" });
            // The 27-character text is cut to its first 12 characters plus "...". The 11-character
            // text is kept whole.
            Assert.Equal("Mow the fron...", label.Text);
            c.Main(() => label.Text = "Rake leaves");
            Assert.Equal("Rake leaves", label.Text);
        }

        [Fact]
        public void CustomerJobViewCellItem_formats_a_job()
        {
            // The culture is fixed so the currency and month names format as en-US. The start is
            // given in UTC and is expected back in local time.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var start = new DateTime(2026, 12, 24, 15, 30, 0, DateTimeKind.Utc);
            var item = new CustomerJobViewCellItem(new CustomerJob { StartDt = start, JobDescription = "Front yard", JobAmount = 25m, JobSizeDescription = "Small" });
            Assert.Equal(start.ToLocalTime().ToString("MMM d, yyyy h:mm tt"), item.StartDate);
            Assert.Equal("$25.00", item.JobAmount);
            Assert.Equal("Front yard", item.JobDescription);
        }

        [Fact]
        public void A_models_message_shows_as_an_alert_and_MessageBoxClosed_follows_its_closing()
        {
            using var c = new Customer();
            var model = new MainMenuModel();
            var closed = 0;
            c.Main(() =>
            {
                var page = new BaseContentPage(model);
                // closed counts MessageBoxClosed events. It must stay 0 while the alert is open
                // and become 1 once Okay is tapped.
                page.MessageBoxClosed += (s, e) => closed++;
                return Application.Current.MainPage.Navigation.PushModalAsync(page);
            });
            c.Do("back");
            c.Main(() => model.Message = "Something to say");
            Assert.Contains("Something to say", c.Screen);
            Assert.Equal(0, closed);
            c.Tap(Strings.Okay);
            Assert.Equal(1, closed);
            Assert.DoesNotContain("Something to say", c.Screen);
        }
    }
}
