/*
 * These end-to-end tests drive the customer app through a Customer harness: tapping labels, typing
 * into fields, sending commands such as "open" and "back", and reading the rendered screen as
 * text. Checks on AuthenticationModel and SaveAndRetrieveInfo go through Customer.Main. Each test
 * builds and disposes its own Customer.
 */
using System.IO;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.IdentityHelpers;
using DraveLio.Common.Resources;
using Xunit;

namespace NextdoorKid.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Reads the static IsLoggedIn flag through Main, the same way the tests read every other
        /// piece of app state.
        /// </summary>
        static bool LoggedIn(Customer c) => c.Main(() => AuthenticationModel.IsLoggedIn);

        [Fact]
        public void Signing_in_with_a_new_account_opens_registration_and_saves_the_user()
        {
            using var c = new Customer();
            c.Tap("New account");
            Assert.Contains("RegistrationView", c.Screen);
            Assert.True(LoggedIn(c));
            // The persisted user must match the in-memory DevUser token and still be flagged as
            // needing registration.
            var saved = c.Main(() => new SaveAndRetrieveInfo().GetUser());
            Assert.True(saved.NeedsToRegister);
            Assert.Equal(c.Main(() => AuthenticationModel.DevUser.Token), saved.Token);
        }

        [Fact]
        public void A_callback_with_a_wrong_state_signs_nobody_in()
        {
            using var c = new Customer();
            // The callback carries tokens, but its state value does not match, so it must leave
            // the user signed out.
            var screen = c.Do("open brisaroc://callback#access_token=abc&id_token=def&token_type=Bearer&state=wrong");
            Assert.Contains("Not logged in", screen);
            Assert.False(LoggedIn(c));
            Assert.DoesNotContain("RegistrationView", screen);
            // A signed-out user who taps order is offered the sign-in choice again.
            Assert.Contains("New account", c.Tap(Strings.OrderBtnText));
        }

        [Fact]
        public void Registration_through_the_agreements_creates_the_user()
        {
            using var c = new Customer();
            c.SignUp();
            // The first agreement prompt is the terms. Okay opens the PDF, back returns to the
            // prompt, and Yes moves on to the privacy policy.
            Assert.Contains("[1 Terms]", c.Screen);
            c.Tap("Okay");
            Assert.Contains("Terms.pdf", c.Screen);
            c.Do("back");
            c.Tap("Yes");
            Assert.Contains("Privacy.pdf", c.Screen);
            c.Do("back");
            Assert.Contains("Privacy Policy?", c.Screen);
            c.Tap("Yes");
            // The main menu appears after registration finishes, so the test waits for it. On
            // failure it reports the current screen.
            Assert.True(c.Phone.WaitFor("MainMenuPage"), c.Screen);
            Assert.DoesNotContain("RegistrationView", c.Screen);
            Assert.False(c.Main(() => AuthenticationModel.DevUser.NeedsToRegister));
            Assert.Equal("Ann Lee", c.Main(() => AuthenticationModel.DevUser.Name));
        }

        [Fact]
        public void Answering_No_or_Cancel_creates_no_user()
        {
            using var c = new Customer();
            c.SignUp();
            c.Tap("Okay");
            c.Do("back");
            // Refusing an agreement keeps the agreements page open. Cancel then returns to the
            // form without creating a user.
            c.Tap("No");
            Assert.Contains("LegalAgreements", c.Screen);
            c.Tap(Strings.cancel);
            Assert.Contains("RegistrationView", c.Screen);
            Assert.True(c.Main(() => AuthenticationModel.DevUser.NeedsToRegister));
        }

        [Fact]
        public void A_refused_registration_shows_the_servers_message_once_and_keeps_the_form()
        {
            using var c = new Customer();
            c.Tap("New account");
            // Only a first name is filled in, so the server refuses the registration.
            c.Type("First name", "Bob");
            c.Tap("Register");
            c.Tap("Okay");
            c.Do("back");
            c.Tap("Yes");
            c.Do("back");
            c.Tap("Yes");
            Assert.True(c.Phone.WaitFor("Registration needs"), c.Screen);
            // After one Okay the message must be gone, which shows it was not queued twice.
            c.Tap(Strings.Okay);
            Assert.DoesNotContain("Registration needs", c.Screen);
            Assert.Contains("RegistrationView", c.Screen);
            Assert.True(c.Main(() => AuthenticationModel.DevUser.NeedsToRegister));
        }

        [Fact]
        public void A_restart_refreshes_the_saved_user_and_an_unknown_token_clears_it()
        {
            using var c = new Customer();
            c.Register();
            // Restart keeps the data directory, so the saved user is loaded and refreshed, and the
            // main menu shows without a sign-in prompt.
            c.Restart();
            Assert.True(c.Phone.WaitFor("MainMenuPage"), c.Screen);
            Assert.DoesNotContain("New account", c.Screen);
            Assert.Equal("Ann Lee", c.Main(() => AuthenticationModel.DevUser.Name));
            Assert.NotNull(c.Main(() => DraveLio.Common.Helpers.Settings.AccessToken));

            var token = c.Main(() => AuthenticationModel.DevUser.Token);
            // The app is quit before its stored user file is edited. Start then relaunches it on
            // the same data, now holding a token the server does not know.
            c.Phone.Quit();
            var file = Path.Combine(c.DataDir, "files", "DeviceUser.json");
            File.WriteAllText(file, File.ReadAllText(file).Replace(token, "unknown"));
            c.Start();
            Assert.False(LoggedIn(c));
            Assert.Null(c.Main(() => new SaveAndRetrieveInfo().GetUser()?.Token));
        }

        [Fact]
        public void Logout_clears_the_user_and_the_next_menu_action_asks_to_sign_in()
        {
            using var c = new Customer();
            c.Register();
            // Logging out must clear the in-memory login and the saved token.
            c.Tap(Strings.LogoutBtnText);
            Assert.False(LoggedIn(c));
            Assert.Null(c.Main(() => new SaveAndRetrieveInfo().GetUser()?.Token));
            Assert.Contains("New account", c.Tap(Strings.OrderBtnText));
        }

        [Fact]
        public void User_info_shows_what_was_registered()
        {
            using var c = new Customer();
            c.Register();
            var screen = c.Tap(Strings.UserInfoBtnText);
            // Details arrive after the page opens, so the test waits for the phone number and then
            // rereads the screen instead of using the text Tap returned.
            Assert.True(c.Phone.WaitFor("5551234"), c.Screen);
            screen = c.Screen;
            Assert.Contains("Ann Lee", screen);
            Assert.Contains(c.Email, screen);
            Assert.Contains("12 Elm St", screen);
            c.Tap("Back");
            Assert.Contains("MainMenuPage", c.Screen);
        }
    }
}
