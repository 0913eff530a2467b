using Brisaro.Common.IdentityHelpers;
using Brisaro.DataContracts.Location;
using Brisaro.DataContracts.Users;
using DraveLio_Customer.Jobs;
using DraveLio.Common;
using DraveLio.Common.Resources;
using DraveLio_Customer.Views;
using Xunit;

namespace NextdoorKid.Tests
{
    public class OrderTests
    {
        static Customer RegisteredCustomerOrdering()
        {
            var c = new Customer();
            c.Register();
            c.Tap(Strings.OrderBtnText);
            // The job types come from the server. Waiting for "Mow lawn" makes sure the list has
            // loaded before any tap.
            Assert.True(c.Phone.WaitFor("Mow lawn"), c.Screen);
            return c;
        }

        static void ChooseTypeAndSize(Customer c, string type, string size)
        {
            c.Tap(type);
            // Each step is left with Next, so choosing a type and a size takes two steps.
            c.Tap("Next");
            c.Tap(size);
            c.Tap("Next");
        }

        /// <summary>
        /// Orders a job at the home address with untouched date and time up to the confirmation, and gives its screen.
        /// </summary>
        static string OrderToConfirmation(Customer c, string type, string size, string description)
        {
            ChooseTypeAndSize(c, type, size);
            // Home location picks the address stored at registration. Date and time are left
            // untouched, so the confirmation shows today's date.
            c.Tap(Strings.HomeLocation);
            c.Tap("Next");
            c.Type(Strings.description, description);
            return c.Tap("Next");
        }

        /// <summary>
        /// Orders a job through Confirm, which opens the checkout page, and gives its model.
        /// </summary>
        static JobOrderingModel OrderToCheckout(Customer c, string type, string size)
        {
            OrderToConfirmation(c, type, size, "Around the house");
            // The model is taken while the OrderJobPage is still current, before Confirm opens the
            // checkout page.
            var model = c.Main(() => ((OrderJobPage)SharedApp.CurrentSharedApp.NavPage.CurrentPage).Model);
            Assert.Contains("stripe/checkout", c.Tap("Confirm"));
            return model;
        }

        /// <summary>
        /// The cast holds only while an ordering step is the current page.
        /// </summary>
        static Location JobLocation(Customer c) => c.Main(() => ((OrderJobPage)SharedApp.CurrentSharedApp.NavPage.CurrentPage).Model.JobLocation);

        static void AlertSays(Customer c, string message)
        {
            Assert.Contains(message, c.Screen);
            // Okay closes the alert so that the next tap reaches the ordering step again.
            c.Tap(Strings.Okay);
        }

        [Fact]
        public void An_order_through_all_steps_reaches_the_checkout_and_then_the_upcoming_jobs()
        {
            using var c = RegisteredCustomerOrdering();
            ChooseTypeAndSize(c, "Rake leaves", "Medium");
            c.Tap(Strings.HomeLocation);
            // The home address was typed at registration. The server geocoded and stored it, and
            // gives it back for the home location.
            Assert.Equal("12 Elm St", JobLocation(c).Address);
            c.Tap("Next");
            c.Type(Strings.description, "Leaves under the oak");
            var day = System.DateTime.Today.AddDays(2);
            // Time and date are typed as 14:30 and yyyy-MM-dd. The confirmation must show them as
            // "MMM d, yyyy 2:30 PM".
            c.Type("Time", "14:30");
            c.Type("Date", day.ToString("yyyy-MM-dd"));
            var screen = c.Tap("Next");
            Assert.Contains("Rake leaves", screen);
            // $35.00, and amt=35 in the checkout URL, are the server's rate for the Medium size of
            // Rake leaves.
            Assert.Contains("$35.00", screen);
            Assert.Contains(day.ToString("MMM d, yyyy") + " 2:30 PM", screen);
            screen = c.Tap("Confirm");
            Assert.Contains("stripe/checkout?amt=35", screen);
            c.Tap("Pay");
            Assert.True(c.Phone.WaitFor("Unpaid"), c.Screen);
            c.Tap(Strings.Okay);
            Assert.Contains("MainMenuPage", c.Screen);

            c.Tap(Strings.UpcomingJobsBtnText);
            // Upcoming jobs list what the server recorded for this account at submission, so the
            // description and the chosen start time appear.
            Assert.True(c.Phone.WaitFor("Leaves under"), c.Screen);
            Assert.Contains(day.ToString("MMM d, yyyy") + " 2:30 PM", c.Screen);
        }

        [Fact]
        public void Cancel_on_the_confirmation_submits_nothing_and_a_new_order_starts_at_the_job_types()
        {
            using var c = RegisteredCustomerOrdering();
            var screen = OrderToConfirmation(c, "Shovel snow", "One-car", "Clear the drive");
            Assert.Contains("Confirm", screen);
            Assert.Contains(System.DateTime.Today.ToString("MMM d, yyyy"), screen);
            Assert.Contains("MainMenuPage", c.Tap(Strings.cancel));

            c.Tap(Strings.UpcomingJobsBtnText);
            // An empty pending list shows the cancelled order was never submitted.
            Assert.Empty(c.Main(() => ((ScheduledJobs)SharedApp.CurrentSharedApp.NavPage.CurrentPage).Model.JobList));
            c.Do("back");
            c.Tap(Strings.OrderBtnText);
            Assert.True(c.Phone.WaitFor("Mow lawn"), c.Screen);
        }

        [Fact]
        public void A_bad_token_gives_the_model_the_servers_message()
        {
            using var c = new Customer();
            var jobs = c.Main(() => new PendingJobs());
            // The token "bad" matches no account, so the server answers "Unknown token: please
            // sign in again." and sends no user back. The model must show that message, stop being
            // busy and keep its token.
            c.Main(() => { AuthenticationModel.DevUser = new DeviceUser { Token = "bad" }; jobs.UpdateJobList(); return 0; });
            _ = c.Screen;
            Assert.Contains("Unknown token", jobs.Message);
            Assert.False(jobs.IsBusy);
            Assert.Equal("bad", c.Main(() => AuthenticationModel.DevUser.Token));
        }

        [Fact]
        public void A_checkout_left_unpaid_is_not_finished_by_the_next_orders_payment()
        {
            using var c = RegisteredCustomerOrdering();
            var first = OrderToCheckout(c, "Mow lawn", "Small");
            // The first checkout is left with back and its order cancelled. Paying for the second
            // order must not mark the first model finished.
            c.Do("back");
            c.Tap(Strings.cancel);
            c.Tap(Strings.OrderBtnText);
            Assert.True(c.Phone.WaitFor("Mow lawn"), c.Screen);
            OrderToCheckout(c, "Rake leaves", "Small");
            c.Tap("Pay");
            Assert.True(c.Phone.WaitFor("Unpaid"), c.Screen);
            Assert.False(first.IsFinished);
        }

        [Fact]
        public void Each_Next_refuses_its_empty_step_with_its_message()
        {
            using var c = RegisteredCustomerOrdering();
            // Next is tapped with nothing chosen. After each later choice, the first Next moves on
            // and the second Next meets the next step while it is still empty.
            c.Tap("Next");
            AlertSays(c, Strings.ChooseJobType);
            c.Tap("Mow lawn");
            c.Tap("Next");
            c.Tap("Next");
            AlertSays(c, Strings.ChooseJobSilze);
            c.Tap("Small");
            c.Tap("Next");
            c.Tap("Next");
            AlertSays(c, Strings.ChooseLocation);
            c.Tap(Strings.HomeLocation);
            c.Tap("Next");
            c.Tap("Next");
            AlertSays(c, Strings.provideJobDescription);
            Assert.DoesNotContain("Confirm", c.Screen);
        }

        [Fact]
        public void The_current_location_is_geocoded_from_the_best_of_several_fixes()
        {
            using var c = RegisteredCustomerOrdering();
            ChooseTypeAndSize(c, "Mow lawn", "Small");
            c.Tap(Strings.CurrentLocation);
            // Allow grants location permission, then two fixes arrive with accuracy 5 and 80. The
            // location must take the first fix, the one with the smaller accuracy value, not the
            // later one. Its address is not blank because the server writes a "Near" address for
            // coordinates that come without one.
            c.Tap("Allow");
            c.Do("gps 41.1 -87.1 5");
            c.Do("gps 42.2 -88.2 80");
            c.Tap(Strings.CurrentLocation);
            var location = JobLocation(c);
            Assert.Equal(41.1m, location.Latitude);
            Assert.Equal(-87.1m, location.Longitude);
            Assert.False(string.IsNullOrWhiteSpace(location.Address));
        }

        [Fact]
        public void A_different_address_is_geocoded_and_Cancel_leaves_the_location_unset()
        {
            using var c = RegisteredCustomerOrdering();
            ChooseTypeAndSize(c, "Shovel snow", "One-car");
            c.Tap(Strings.DifferentAddress);
            // Cancel leaves the location without an address, so the next Next raises the
            // ChooseLocation alert.
            c.Tap(Strings.cancel);
            c.Tap("Next");
            AlertSays(c, Strings.ChooseLocation);
            Assert.Null(JobLocation(c).Address);

            c.Tap(Strings.DifferentAddress);
            c.Type("Address", "7 Oak Ave");
            c.Type("City", "Shelbyville");
            // Only an address and a city are given, so the server derives coordinates from the
            // address text and Latitude gets a value.
            c.Tap("Submit");
            var location = JobLocation(c);
            Assert.Equal("7 Oak Ave", location.Address);
            Assert.NotNull(location.Latitude);
        }
    }
}
