/*
 * Collects a job order (type, size, start date and time, description and location) in a grid laid
 * over the page. All instances share one static model. Picking a type fills the size picker from
 * that type's size descriptions. Choosing a location either flags the home address, geocodes the
 * current spot, or overlays an address form whose fields are copied into the model before
 * geocoding. The page refills the type picker when the model reports a JobTypes change, and it
 * pops back to the root page when a message box closes after the order is finished.
 */
using System;
using System.Linq;
using DraveLio_Customer.Jobs;
using Xamarin.Forms;
using DraveLio.Common.CustomControl;
using DraveLio.Common.LocationHelper;
using Brisaro.DataContracts.Jobs;
using System.Threading.Tasks;
using DraveLio.Common;
using DraveLio.Common.Infrastructure;
using System.ComponentModel;

namespace DraveLio_Customer.Views
{
    public class JobOrderingPage : BaseContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares one model; a page holds its PropertyChanged
        /// subscription only while it is shown.
        /// </summary>
        static JobOrderingModel Model = new JobOrderingModel();

        private Picker jobTypePicker;
        private Picker jobSizePicker;
        private DatePicker StartDatePicker;
        private TimePicker StartTimePicker;
        private DateTime selectedDate;
        private Entry descriptionInput;
        private Picker addressPicker;
        private Grid grid;

        /// <summary>
        /// The build calls must come before MakeView, which adds the pickers, the date and time
        /// pickers and the address picker (created inside BuildDatePicker) to the grid. If MakeView
        /// ran earlier, those fields would still be null.
        /// </summary>
        public JobOrderingPage() : base(Model)
        {
            Model.PropertyChanged += Model_PropertyChanged;
            Model.Initialize();
            this.MessageBoxClosed += JobOrderingPage_MessageBoxClosed;
            BuildJobTypePicker();
            BuildJobSizePicker();
            BuildDatePicker();
            MakeView();
        }

        /// <summary>
        /// Only a finished order sends the user back to the root page; any other closed message box
        /// leaves this page open.
        /// </summary>
        void JobOrderingPage_MessageBoxClosed(object sender, EventArgs e)
        {
            if(Model.IsFinished)
            {
                Device.BeginInvokeOnMainThread(async() =>
                {
                    await SharedApp.CurrentSharedApp.NavPage.PopToRootAsync();
                });
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == JobOrderingModel.JobTypesProperty.PropertyName)
            {
                UpdateJobTypesPicker();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The constructor has already subscribed, so removing first keeps exactly one handler
            // attached. Without it, each JobTypes change would refill the picker twice.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            // Any message still set on the model is shown as soon as the page appears.
            if (!string.IsNullOrWhiteSpace(Model.Message))
                ShowMessage();
        }

        public void BuildJobTypePicker()
        {
            jobTypePicker = new Picker()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            jobTypePicker.Title = "Job Type";
            jobTypePicker.SelectedIndexChanged += JobTypePicker_SelectedIndexChanged;
        }

        public void BuildJobSizePicker()
        {
            jobSizePicker = new Picker()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

            jobSizePicker.Title = "Size of Job";
            // Stays disabled until a job type is chosen; UpdateJobSizePicker enables it.
            jobSizePicker.IsEnabled = false;
            jobSizePicker.SelectedIndexChanged += JobSizePicker_SelectedIndexChanged;
        }

        void JobSizePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means nothing is selected, so there is no size to look up.
            if (jobSizePicker.SelectedIndex < 0) return;

            // Items are added in SizeDescriptions order, so the picker index maps straight to the
            // matching entry.
            Model.SelectedSize = Model.SelectedJobType.SizeDescriptions[jobSizePicker.SelectedIndex];
        }

        void UpdateJobSizePicker()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                jobSizePicker.IsEnabled = true;
                jobSizePicker.Items.Clear();
                // The items are cleared first, so switching job type replaces the old sizes
                // instead of appending to them.
                foreach (var option in Model.SelectedJobType.SizeDescriptions)
                {
                    // For example, size "Small", description "Front lawn" and amount 25 give
                    // "Small - Front lawn - $25.00"; the "C" format follows the current culture's
                    // currency.
                    jobSizePicker.Items.Add(string.Format("{0} - {1} - {2}", option.JobSize.SizeName, option.Description, option.JobRate.Amount.ToString("C")));
                }
            });
        }

        void UpdateJobTypesPicker()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                jobTypePicker.Items.Clear();
                foreach (var option in Model.JobTypes)
                {
                    jobTypePicker.Items.Add(option.JobName);
                }
            });
        }

        void JobTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (jobTypePicker.SelectedIndex < 0) return;

            // Same index mapping as the size picker, because the items follow JobTypes order.
            Model.SelectedJobType = Model.JobTypes[jobTypePicker.SelectedIndex];
            // The size list depends on the chosen type, so it is rebuilt on every type change;
            // Model.SelectedSize is not reset here.
            UpdateJobSizePicker();
        }

        private void BuildDatePicker()
        {
            // Starts at today and allows at most two days ahead: opened on the 10th, the latest
            // date is the 12th. No minimum date is set.
            StartDatePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.Fill,
                Format = "MM/dd/yyyy",
                Date = DateTime.Now,
                MaximumDate = DateTime.Now.AddDays(2),
                TextColor = Color.Black,
            };

            // Subtracting midnight gives the time of day as a TimeSpan, so at 14:30 the picker
            // shows 14:30.
            StartTimePicker = new TimePicker()
            {
                Time = DateTime.Now - DateTime.Today,
                HorizontalOptions = LayoutOptions.Fill
            };

            StartDatePicker.DateSelected += StartDatePicker_DateSelected;

            // Built here so that addressPicker exists before MakeView places it in row 5.
            AddressView();
        }

        void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // selectedDate keeps its default value until the user picks a date; the picker's
            // initial date is not copied into it.
            selectedDate = e.NewDate;
        }

        private void MakeView()
        {
            // Two equal star columns. Every input spans both, while Cancel and Submit sit side by
            // side in row 6.
            grid = new Grid
            {

                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Star)},
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 5
            };


            grid.Children.Add(jobTypePicker, 0, 0);
            Grid.SetColumnSpan(jobTypePicker, 2);
            grid.Children.Add(jobSizePicker, 0, 1);
            Grid.SetColumnSpan(jobSizePicker, 2);
            grid.Children.Add(StartDatePicker, 0, 2);
            Grid.SetColumnSpan(StartDatePicker, 2);
            grid.Children.Add(StartTimePicker, 0, 3);
            Grid.SetColumnSpan(StartTimePicker, 2);

            var cancelBtn = new Button()
            {
                Text = "Cancel",
                BorderColor = Color.Orange,
                BackgroundColor = Color.Orange,
                BorderRadius = 5,
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = Color.Black
            };
            cancelBtn.Clicked += CancelBtn_Clicked;

            var submitBtn = new Button()
            {
                Text = "Submit",
                BorderColor = Color.Orange,
                BackgroundColor = Color.Orange,
                BorderRadius = 5,
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = Color.Black
            };
            submitBtn.Clicked += SubmitBtn_Clicked;


            grid.Children.Add(cancelBtn, 0, 6);
            grid.Children.Add(submitBtn, 1, 6);

            descriptionInput = new Entry
            {
                Placeholder = "Description of Job"
            };


            grid.Children.Add(descriptionInput,0,4);
            Grid.SetColumnSpan(descriptionInput, 2);

            grid.Children.Add(addressPicker, 0, 5);
            Grid.SetColumnSpan(addressPicker, 2);

            // The proportional rectangle (0,0,1,1) with AbsoluteLayoutFlags.All makes the grid
            // fill the whole layout.
            MainLayout.Children.Add(grid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void AddressView()
        {
            addressPicker = new Picker
            {
                Title = "Location of Job",
                HorizontalOptions = LayoutOptions.Fill,
                SelectedIndex = -1
            };

            // Selection is handled when the picker loses focus, so closing it again without a
            // change reruns the same branch.
            addressPicker.Unfocused += AddressPicker_Unfocused;
            // Order matters: indices 0, 1 and 2 pick the home, GPS and address-form branches in
            // AddressPicker_SelectedIndexChanged.
            addressPicker.Items.Add("Home address");
            addressPicker.Items.Add("Current Location");
            addressPicker.Items.Add("Different Location");

        }

        private void AddressPicker_Unfocused(object sender, FocusEventArgs e)
        {
            AddressPicker_SelectedIndexChanged(sender, e);
        }


        void AddressPicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ( e.PropertyName == VisualElement.IsFocusedProperty.PropertyName
                && ((Picker)sender).Id == addressPicker.Id
                && !addressPicker.IsFocused )
            {
                var tst = addressPicker.SelectedIndex;
            }
        }

        async void AddressPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex starts at -1, which means no choice has been made yet.
            if (addressPicker.SelectedIndex < 0) return;

            if (addressPicker.SelectedIndex == 0)
            {
                Model.UseHomeAddress = true;
                Model.GetGeocodedLocation();

            }
            else if (addressPicker.SelectedIndex == 1)
            {
                await GetGpsCoords();
            }
            else if (addressPicker.SelectedIndex == 2)
            {
                // The form is overlaid on the whole page. Cancel removes it, and submit is handled
                // by AddressForm_SubmitClicked.
                var form = new AddressForm();
                form.SubmitClicked += AddressForm_SubmitClicked;
                form.CancelClicked += (s, ev) => MainLayout.Children.Remove(form);
                MainLayout.Children.Add(form, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            }
        }

        private async Task GetGpsCoords()
        {
            // Marks the model busy, lets SetGpsCoords clear the flag, then asks the model to
            // geocode.
            Model.IsBusy = true;
            SetGpsCoords();
            Model.GetGeocodedLocation();
        }

        private void SetGpsCoords()
        {
            Model.IsBusy = false;
        }

        void AddressForm_SubmitClicked(object sender, CustomEventArgs e)
        {
            // The sender is the overlaid form. It is removed before its five address fields are
            // copied into the model's JobLocation and geocoded.
            MainLayout.Children.Remove((View)sender);
            Model.JobLocation.Address = e.Model.Address;
            Model.JobLocation.Address1 = e.Model.Address1;
            Model.JobLocation.City = e.Model.City;
            Model.JobLocation.State = e.Model.State;
            Model.JobLocation.PostalCode = e.Model.PostalCode;

            Model.GetGeocodedLocation();
        }

        async void SubmitBtn_Clicked(object sender, EventArgs e)
        {
        }

        private void ConfirmPage_Confirmed(object sender, EventArgs e)
        {
            // Closes the modal confirmation before the order is submitted.
            SharedApp.CurrentSharedApp.NavPage.Navigation.PopModalAsync();
            Model.SubmitOrder();
        }

        void CancelBtn_Clicked(object sender, EventArgs e)
        {
            // Returns to the previous page without submitting anything.
            SharedApp.CurrentSharedApp.NavPage.Navigation.PopAsync();
        }

    }
}
