/*
 * Builds a step-by-step job ordering page over a JobOrderingModel: job type, then size, then
 * location, then a description with date and time. Each step is a ValidPanel, shown one at a time
 * with a shared Next button. Next runs the current panel's ValidFunc, which checks the step and
 * may also prepare what follows: the job type check builds the size panel, and the date/time check
 * opens the order confirmation. Only on success does currentPanel advance and SetView swap panels.
 * Taps write choices into the model; a JobTypes change builds and shows the first panel, and a
 * CheckoutUri change opens the checkout URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DraveLio_Customer.Jobs;
using Brisaro.DataContracts.Jobs;
using DraveLio.Common;
using DraveLio.Common.CustomControl;
using DraveLio.Common.DataContracts.MobileOnly;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.LocationHelper;
using DraveLio.Common.Resources;

using MIVOBEX;

using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class OrderJobPage : DraveLio.Common.Infrastructure.BaseContentPage
    {
        /// <summary>
        /// Also passed to the base page. Every step writes its choices into it, and each failed
        /// check puts its reason into its Message.
        /// </summary>
        public JobOrderingModel Model;

        ValidPanel jobTypePicker;
        ValidPanel sizePicker;
        ValidPanel locationPicker;
        
        NextButton nextBtn;

        /// <summary>
        /// Index into panels of the step on screen. SetView resets it to 0 once it moves past the
        /// last panel.
        /// </summary>
        int currentPanel;

        /// <summary>
        /// Step order for the page: job type, size, location, date/time, as added in CreatePanels.
        /// </summary>
        List<ValidPanel> panels = new List<ValidPanel>();

        /// <summary>
        /// Kept so a tap can set selection on every button of the step, and so the validator can
        /// count the selected ones.
        /// </summary>
        List<MainButton> jobTypeBtnList = new List<MainButton>();
        List<MainButton> sizeBtns = new List<MainButton>();
        /// <summary>
        /// Location buttons carry no ButtonId, so UpdateLocationBtns matches them by reference.
        /// </summary>
        List<MainButton> locationBtns = new List<MainButton>();

        Xamarin.Forms.Entry descriptionEntry;
        ValidPanel dtPicker;

        /// <summary>
        /// Start of the job as picked. The date picker sets its date part and the time picker its
        /// time part.
        /// </summary>
        DateTime SelectedDateTime;

        /// <summary>
        /// Held so the update and message handlers can read LocationUpdates and stop listening.
        /// </summary>
        ILocationServiceListener locationListener;

        public OrderJobPage(JobOrderingModel model)
            : base(model)
        {
            this.Model = model;
            // Handlers are attached before Model.Initialize is called, so property changes raised
            // during it reach Model_PropertyChanged.
            Model.PropertyChanged += Model_PropertyChanged;

            this.MessageBoxClosed += OrderJobPage_MessageBoxClosed;

            // One Next button serves every step; SetView moves it onto the page with each panel.
            nextBtn = new NextButton();
            nextBtn.Margin = new Thickness(0, 0, 10, 0);
            nextBtn.Clicked += NextBtn_Clicked;

            CreatePanels();

            // Runs after the panels exist, which the job type panel needs.
            Model.Initialize();
        }

        /// <summary>
        /// Runs to completion synchronously because it awaits nothing. The location and date/time
        /// panels get their content here. The job type panel waits for JobTypes, and the size panel
        /// waits for a passed job type check. All four start hidden until SetView adds one and
        /// shows it.
        /// </summary>
        private async void CreatePanels()
        {
            jobTypePicker = new ValidPanel();
            sizePicker = new ValidPanel();
            locationPicker = new ValidPanel();
            dtPicker = new ValidPanel();

            // Its content is posted to the main thread, but its ValidFunc is set before this call
            // returns.
            AddLocationPicker();
            AddDTPicker();

            panels.Add(jobTypePicker);
            panels.Add(sizePicker);
            panels.Add(locationPicker);
            panels.Add(dtPicker);

            foreach(var p in panels)
            {
                p.HorizontalOptions = LayoutOptions.Fill;
                p.VerticalOptions = LayoutOptions.Fill; 
                
                p.IsVisible = false;
            }
        }

        private void NextBtn_Clicked(object sender, EventArgs e)
        {
            
                // A failed check leaves the step on screen; the validator has already set
                // Model.Message with the reason.
                if (!PanelValidity(panels[currentPanel]))
                    return;

                currentPanel += 1;
                SetView();
            
        }

        private bool PanelValidity(ValidPanel panel)
        {
            // Invokes the panel's ValidFunc, so any side effects it has, such as building the next
            // panel or opening the confirmation, happen during this check.
            return panel.ValidFunc.Invoke();
        }

        private void SetView()
        {
            // All layout changes run on the main thread. Past the first step, the Next button and
            // the previous panel are removed before the current panel is added full-size. Contains
            // keeps a panel from being added twice. Example: once the date/time step passes,
            // currentPanel is 4, equal to panels.Count. The last panel is removed and the index
            // falls back to 0 without anything being added.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (currentPanel > 0)
                {
                    MainLayout.Children.Remove(nextBtn);
                    MainLayout.Children.Remove(panels[currentPanel - 1]);
                }

                if (currentPanel < panels.Count && !MainLayout.Children.Contains(panels[currentPanel]))
                {
                    MainLayout.Children.Add(panels[currentPanel], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                    panels[currentPanel].IsVisible = true;

                    // PositionProportional places the button at (1,1), the bottom-right corner,
                    // while 150 by 65 stay absolute sizes.
                    MainLayout.Children.Add(nextBtn, new Rectangle(1, 1, 150, 65), AbsoluteLayoutFlags.PositionProportional);
                }
                else
                {
                    currentPanel = 0;
                }
            });
        }

        void OrderJobPage_MessageBoxClosed(object sender, EventArgs e)
        {
            // Acts only when the model reports it is finished: the model is disposed, then the
            // navigation stack pops to its root page on the main thread.
            if (Model.IsFinished)
            {
                Model.Dispose();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SharedApp.CurrentSharedApp.NavPage.PopToRootAsync();
                });
            }
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When JobTypes arrives, the job type buttons are built and the current step is shown.
            // A checkout URI change instead opens Model.CheckoutUrlString through the platform's
            // IWebTab service.
            if(e.PropertyName == JobOrderingModel.JobTypesProperty.PropertyName)
            {
                AddJobTypePicker();
                SetView();
            }
            else if(e.PropertyName == JobOrderingModel.CheckoutUriProperty.PropertyName)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<IWebTab>().LaunchUrl(Model.CheckoutUrlString);
                    });
                }
                catch (Exception)
                { }
            }
        }

        void AddJobTypePicker()
        {
            StackLayout stack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            foreach (var t in Model.JobTypes)
            {
                MainButton btn = new MainButton(t.DisplayName);
                // The type's ID goes into ButtonId so that the click handler and the validator can
                // match buttons to job types.
                btn.ButtonId = t.ID;
                btn.Clicked += JobTypeButton_Clicked;
                stack.Children.Add(btn);

                jobTypeBtnList.Add(btn);
                
            }

            // Passes only when exactly one button is selected. On success it builds the size panel
            // from Model.SelectedJobType as it is at that moment, so the sizes follow the type
            // chosen when Next was tapped.
            jobTypePicker.ValidFunc = () =>
                {
                    if (jobTypeBtnList.Where(j => j.IsSelected).Count() == 1)
                    {
                        AddSizePicker();
                        return true;
                    }
                    Model.Message = Strings.ChooseJobType;
                    return false;
                };

            Device.BeginInvokeOnMainThread(() =>
            {
                jobTypePicker.Content = stack;

            });
            
            
        }

        void AddSizePicker()
        {
            // Builds on the main thread from Model.SelectedJobType.SizeDescriptions, one button
            // per size with the size's ID as ButtonId.
            Device.BeginInvokeOnMainThread(() =>
            {
                StackLayout st = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Vertical
                };
                foreach (var s in Model.SelectedJobType.SizeDescriptions)
                {
                    var btn = new MainButton(s.Description);
                    btn.ButtonId = s.ID;
                    btn.Clicked += SizeButton_Clicked;
                    st.Children.Add(btn);

                    sizeBtns.Add(btn);
                }

                // Passes once a size button has set Model.SelectedSize.
                sizePicker.ValidFunc = () =>
                    {
                        if (Model.SelectedSize != null)
                            return true;
                        Model.Message = Strings.ChooseJobSilze;
                        return false;
                    };

                sizePicker.HorizontalOptions = LayoutOptions.Fill;
                sizePicker.VerticalOptions = LayoutOptions.Fill;
                sizePicker.Content = st;
            });
        }

        /// <summary>
        /// Offers three ways to set the job location: home address, device position, or a typed
        /// address. Each one leads to Model.GetGeocodedLocation.
        /// </summary>
        void AddLocationPicker()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MainButton homeBtn = new MainButton(Strings.HomeLocation);
                homeBtn.Clicked += HomeBtn_Clicked;
                locationBtns.Add(homeBtn);

                MainButton currentBtn = new MainButton(Strings.CurrentLocation);
                currentBtn.Clicked += CurrentBtn_Clicked;
                locationBtns.Add(currentBtn);

                MainButton differentBtn = new MainButton(Strings.DifferentAddress);
                differentBtn.Clicked += DiffBtn_Clicked;
                locationBtns.Add(differentBtn);

                StackLayout locStack = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical
                };

                locStack.Children.Add(homeBtn);
                locStack.Children.Add(currentBtn);
                locStack.Children.Add(differentBtn);

                locationPicker.HorizontalOptions = LayoutOptions.Fill;
                locationPicker.VerticalOptions = LayoutOptions.Fill;
                locationPicker.Content = locStack;
            });

            // Set outside the posted block, so the check exists as soon as this method returns. It
            // passes only once Model.JobLocation has a non-blank Address.
            locationPicker.ValidFunc = () =>
                {
                    if (Model.JobLocation != null && !string.IsNullOrWhiteSpace(Model.JobLocation.Address))
                        return true;
                    Model.Message = Strings.ChooseLocation;
                    return false;
                };

        }

        /// <summary>
        /// Builds the last step: a description entry with date and time pickers, stacked under an
        /// instruction label.
        /// </summary>
        void AddDTPicker()
        {
            Label desInstruction = new Label()
            {
                Text = Strings.DescriptionInstruction,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),

                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center
            };

            descriptionEntry = new Entry()
            {
                Placeholder = Strings.description,
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry))
            };

            // The maximum is today plus 23:59:59 plus 7 days, so the last date that can be picked
            // is seven days after today.
            DatePicker datePicker = new DatePicker()
                {
                    Format = "MMM d, yyyy",
                    Date = DateTime.Today,
                    MaximumDate = DateTime.Today.Add(new TimeSpan(23, 59, 59)).AddDays(7),
                    MinimumDate = DateTime.Today
                };

            datePicker.DateSelected += DatePicker_DateSelected;

            // Starts at the current time of day, DateTime.Now minus today's midnight. For example,
            // a page opened at 14:30 shows 2:30 PM.
            TimePicker timePicker = new TimePicker()
                {
                    Format = "h:mm tt",
                    Time = DateTime.Now - DateTime.Today
                };
            timePicker.Unfocused += TimePicker_Unfocused;
            SelectedDateTime = datePicker.Date.Add(timePicker.Time);

            StackLayout stack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            stack.Children.Add(descriptionEntry);
            stack.Children.Add(datePicker);
            stack.Children.Add(timePicker);

            AbsoluteLayout abs = new AbsoluteLayout();

            // AutoSize lets the label use its own size. Only its position is proportional.
            abs.Children.Add(desInstruction, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
            abs.Children.Add(stack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            abs.Children.Add(nextBtn, new Rectangle(1, 1, nextBtn.Width, nextBtn.Height), AbsoluteLayoutFlags.PositionProportional);

            // Passes when the description is non-blank. On success it writes the start time and
            // description into the model. It then hides the last child of MainLayout and covers
            // the page with a JobOrderConfirmation, whose confirmation submits the order.
            dtPicker.ValidFunc = () =>
                {
                    // SelectedDateTime starts as the date and time the pickers show, so untouched
                    // pickers give today at the current time here.
                    if (!string.IsNullOrWhiteSpace(descriptionEntry.Text))
                    {
                        Model.SelectedAvailability.BeginningDT = SelectedDateTime;
                        Model.JobDescription = descriptionEntry.Text;

                        var confirm = new JobOrderConfirmation(Model);
                        confirm.Confirmed += Confirm_Confirmed;

                        Device.BeginInvokeOnMainThread(() =>
                            {
                                MainLayout.Children.Last().IsVisible = false;
                                MainLayout.Children.Add(confirm, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                            });

                        return true;
                       
                    }
                    Model.Message = Strings.provideJobDescription; 
                    return false;
                };

            Device.BeginInvokeOnMainThread(() =>
            {
                dtPicker.Content = abs;
            });
        }

        /// <summary>
        /// Performs the same check and confirmation steps as the date/time panel's ValidFunc, as a
        /// standalone click handler.
        /// </summary>
        void NxtBtn_Clicked(object sender, EventArgs e)
        {
            if(string.IsNullOrWhiteSpace(descriptionEntry.Text))
            {
                Model.Message = Strings.provideJobDescription;
                return;
            }

            Model.SelectedAvailability.BeginningDT = SelectedDateTime;
            Model.JobDescription = descriptionEntry.Text;

            var confirm = new JobOrderConfirmation(Model);
            confirm.Confirmed += Confirm_Confirmed;

            Device.BeginInvokeOnMainThread(() =>
            {
                MainLayout.Children.Last().IsVisible = false;
                MainLayout.Children.Add(confirm, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            });
            
        }

        void Confirm_Confirmed(object sender, EventArgs e)
        {
            // Confirming on the confirmation view submits the order through the model.
            Model.SubmitOrder();
        }

        void TimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Keeps the chosen date and replaces only the time. Example: a value of the picked day
            // at 09:00 and a picker showing 17:15 give that day at 17:15. The picker's time is
            // read only when it loses focus.
            SelectedDateTime = SelectedDateTime.Date.Add(((TimePicker)sender).Time);
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // NewDate is at midnight, so the time already chosen is added back.
            SelectedDateTime = e.NewDate.Add(SelectedDateTime.TimeOfDay);
        }


        /// <summary>
        /// Marks this button as selected and covers the location step with an address form. The
        /// panel and the Next button stay hidden until the form is submitted or cancelled.
        /// </summary>
        void DiffBtn_Clicked(object sender, EventArgs e)
        {
            UpdateLocationBtns((MainButton)sender);

            var addForm = new AddressForm();
            addForm.SubmitClicked += AddForm_SubmitClicked;
            addForm.CancelClicked += AddForm_CancelClicked;

            Device.BeginInvokeOnMainThread(() =>
            {
                locationPicker.IsVisible = false;
                nextBtn.IsVisible = false;
                // Added last, which RemoveAddForm relies on when it removes the final child.
                MainLayout.Children.Add(addForm, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            });
        }

        void AddForm_CancelClicked(object sender, EventArgs e)
        {
            RemoveAddForm();
        }

        /// <summary>
        /// Copies the typed address fields into the existing Model.JobLocation, then asks the model
        /// to geocode it.
        /// </summary>
        void AddForm_SubmitClicked(object sender, CustomEventArgs e)
        {
            RemoveAddForm();
            Model.JobLocation.Address = e.Model.Address;
            Model.JobLocation.Address1 = e.Model.Address1;
            Model.JobLocation.City = e.Model.City;
            Model.JobLocation.State = e.Model.State;
            Model.JobLocation.PostalCode = e.Model.PostalCode;

            Model.GetGeocodedLocation();
        }

        /// <summary>
        /// Removes whatever is the last child of MainLayout, expected to be the address form, and
        /// shows the location step and Next button again.
        /// </summary>
        void RemoveAddForm()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MainLayout.Children.RemoveAt(MainLayout.Children.Count - 1);
                locationPicker.IsVisible = true;
                nextBtn.IsVisible = true;
            });
        }


        /// <summary>
        /// Without location permission it stops after marking the button as selected. Otherwise it
        /// sets the model busy, attaches the update and message handlers and starts listening.
        /// </summary>
        void CurrentBtn_Clicked(object sender, EventArgs e)
        {
            UpdateLocationBtns((MainButton)sender);
            
            locationListener = DependencyService.Get<ILocationServiceListener>();
            if (!locationListener.CheckPermission())
                return;

            Model.IsBusy = true;

            // Removed before being added, so tapping again keeps one handler each.
            locationListener.LocationUpdated -= LocationListener_LocationUpdated;
            locationListener.LocationUpdated += LocationListener_LocationUpdated;
            locationListener.StartListening();

            locationListener.LocationUpdates.PropertyChanged -= Updates_PropertyChanged;
            locationListener.LocationUpdates.PropertyChanged += Updates_PropertyChanged;
            
        }

        /// <summary>
        /// Ignores updates without coordinates. From the collected readings it takes the one with
        /// the smallest Accuracy value and stops listening, so one reading is applied. Its latitude
        /// and longitude go into the job location, which is then geocoded.
        /// </summary>
        void LocationListener_LocationUpdated(object sender, LocationUpdatedEventArgs e)
        {
            if (e.Coordinates != null)
            {
                var coords = locationListener.LocationUpdates.Coords.OrderBy(c => c.Accuracy).FirstOrDefault();

                if (coords != null)
                {
                    locationListener.StopListening();
                    Model.JobLocation.Latitude = (decimal?)coords.Lattitude;
                    Model.JobLocation.Longitude = (decimal?)coords.Longitude;

                    Model.GetGeocodedLocation();
                }
            }
        }

        void Updates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes location service messages on to Model.Message so that they show like any
            // other page message.
            if (e.PropertyName == LocationUpdates.MessageProperty.PropertyName)
            {
                Model.Message = locationListener.LocationUpdates.Message;
            }
        }

        void HomeBtn_Clicked(object sender, EventArgs e)
        {
            // Sets the model's UseHomeAddress flag before requesting geocoding, so the lookup runs
            // with that flag set.
            UpdateLocationBtns((MainButton)sender);

            Model.UseHomeAddress = true;
            Model.GetGeocodedLocation();
        }

        void UpdateLocationBtns(MainButton selectedBtn)
        {
            // Leaves exactly the given button selected among the location buttons and clears the
            // others.
            foreach(var btn in locationBtns)
            {
                if(btn == selectedBtn)
                {
                    btn.IsSelected = true;
                }
                else
                {
                    btn.IsSelected = false;
                }
            }
        }

        void SizeButton_Clicked(object sender, EventArgs e)
        {
            // Selects the button with the tapped ID and clears the rest, then stores the matching
            // size from the selected job type. The ID comes from a button built from that type's
            // size list, so First finds a match while the type is unchanged.
            var sizeId = ((MainButton)sender).ButtonId;

            foreach (var btn in sizeBtns)
            {
                if (btn.ButtonId == sizeId)
                    btn.IsSelected = true;
                else
                    btn.IsSelected = false;
            }

            Model.SelectedSize = Model.SelectedJobType.SizeDescriptions.First(s => s.ID == sizeId);
        }


        void JobTypeButton_Clicked(object sender, EventArgs e)
        {
            // Stores the job type with the tapped ID, or null if none matches. Only buttons with
            // that ID stay selected, which the job type check counts.
            var typeId = ((MainButton)sender).ButtonId;
            Model.SelectedJobType = Model.JobTypes.FirstOrDefault(f => f.ID == typeId);

            foreach (var btn in jobTypeBtnList)
            {
                if (btn.ButtonId == typeId)
                    btn.IsSelected = true;
                else
                    btn.IsSelected = false;
            }

        }


        void MoveForward()
        {
            // Hides the job type panel, sets the page background image on the main thread, then
            // builds the size panel.
            Device.BeginInvokeOnMainThread(() =>
            {
                jobTypePicker.IsVisible = false;
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                BackgroundImage = "Mow.png";
            });
            

            AddSizePicker();
        }
    }
}
