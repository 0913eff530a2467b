/*
 * Drives the customer's job order from the list of job types through to payment. Initialize loads
 * job types, GetGeocodedLocation resolves JobLocation, and SubmitOrder sends the chosen type,
 * size, description, start time and location. Each of these calls hooks a completion handler on
 * the inherited svc client just before the async call and unhooks it when the reply arrives. An
 * accepted order stores a charge request and publishes CheckoutUri. The app-wide StripeFinished
 * event then hands its token to FinishCheckout, which posts the charge to the payments service and
 * sets IsFinished, so FinishCheckout depends on an earlier accepted SubmitOrder.
 */
using System;
using Brisaro.DataContracts.Jobs;
using DraveLio_Provider.Service;
using Brisaro.Common.IdentityHelpers;
using Xamarin.Forms;
using MIVOBEX.Models;

namespace DraveLio_Customer.Jobs
{
    public class JobOrderingModel : DraveLio.Common.Infrastructure.BaseModel
    {
        /// <summary>
        /// Built only by an accepted SubmitOrder and completed with the payment token in
        /// FinishCheckout, so it is null until an order has been accepted.
        /// </summary>
        private Brisaro.DataContracts.Bookeeping.ChargeRequest chargeRequest;

        /// <summary>
        /// The model whose accepted order waits for the checkout result.
        /// </summary>
        static JobOrderingModel checkoutModel;

        /// <summary>
        /// Set to true once the checkout call has returned and its response is in Message, so a
        /// bound view can tell that the ordering flow is over.
        /// </summary>
        public static readonly BindableProperty IsFinishedProperty = BindableProperty.Create("isFinishedProp", typeof(bool), typeof(JobOrderingModel), false, BindingMode.OneWay);
        public bool IsFinished
        {
            get { return (bool)GetValue(IsFinishedProperty); }
            set { SetValue(IsFinishedProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty array, so bindings see no types rather than null before the reply
        /// to Initialize arrives.
        /// </summary>
        public static readonly BindableProperty JobTypesProperty =
            BindableProperty.Create("jobtypesproperty", typeof(JobType[]), typeof(JobOrderingModel)
            , new JobType[] { }, BindingMode.OneWay);

        public JobType[] JobTypes
        {
            get
            {
                return (JobType[])GetValue(JobTypesProperty);
            }
            set
            {
                SetValue(JobTypesProperty, value);
            }
        }

        public JobTypeSizeDescription SelectedSize { get; set; }

        public bool UseHomeAddress { get; set; }

        public string JobDescription { get; set; }

        public JobType SelectedJobType { get; set; }

        public JobAvailableTime SelectedAvailability { get; set; }

        public Brisaro.DataContracts.Location.Location JobLocation { get; set; }

        /// <summary>
        /// Creates an empty availability, location and job type so the form can bind to them and
        /// fill in their members before anything is fetched or submitted.
        /// </summary>
        public JobOrderingModel()
        {
            SelectedAvailability = new JobAvailableTime();
            JobLocation = new Brisaro.DataContracts.Location.Location();
            SelectedJobType = new JobType();
        }

        /// <summary>
        /// The handler is attached before the call starts so that a fast reply is not missed, and
        /// IsBusy stays true until Svc_Jobs_GetTypesCompleted clears it.
        /// </summary>
        public void Initialize()
        {
            svc.Jobs_GetTypesCompleted += Svc_Jobs_GetTypesCompleted;
            svc.Jobs_GetTypesAsync(AuthenticationModel.IdToken);
            this.IsBusy = true;
        }

        private void Svc_Jobs_GetTypesCompleted(object sender, Jobs_GetTypesCompletedEventArgs e)
        {
            this.IsBusy = false;
            svc.Jobs_GetTypesCompleted -= Svc_Jobs_GetTypesCompleted;
            if (e.Error != null)
            {
                // On a transport error the list is left as it was.
                this.Message = DraveLio.Common.Resources.Strings.ErrorReceivingFromService;
                return;
            }
            // A reply that arrives but reports a service error shows the service's own message
            // instead of the generic one.
            if (e.Result.IsError)
            {
                this.Message = e.Result.Message;
                return;
            }
            JobTypes = e.Result.Result;
        }

        /// <summary>
        /// Only StartDateTime is taken from SelectedAvailability, and the customer is identified by
        /// the session user's token while IdToken authenticates the call.
        /// </summary>
        public void SubmitOrder()
        {
            this.IsBusy = true;
            JobRequest requestContract = new JobRequest()
            {
                JobLocation = this.JobLocation,
                JobType = this.SelectedJobType,
                Description = this.JobDescription,
                StartDateTime = this.SelectedAvailability.BeginningDT,
                CustomerIdentifier = AuthenticationModel.DevUser.Token,
                SizeDescription = this.SelectedSize,
            };
            svc.Job_SubmitNewCompleted += Svc_Job_SubmitNewCompleted;
            svc.Job_SubmitNewAsync(AuthenticationModel.IdToken, requestContract, DraveLio.Common.Infrastructure.Program.State);
        }

        private void Svc_Job_SubmitNewCompleted(object sender, Job_SubmitNewCompletedEventArgs e)
        {
            svc.Job_SubmitNewCompleted -= Svc_Job_SubmitNewCompleted;
            this.IsBusy = false;
            if (e.Error != null)
            {
                this.Message = DraveLio.Common.Resources.Strings.ErrorReceivingFromService;
                return;
            }
            if (e.Result.IsError)
            {
                this.Message = e.Result.Message;
                return;
            }
            // The session user is replaced only by a reply user that carries a token, so a reply
            // without one keeps the current session.
            if (e.Result.DevUser != null && e.Result.DevUser.Token != null)
            {
                AuthenticationModel.DevUser = e.Result.DevUser;
            }

            // Anything other than an explicit success leaves chargeRequest and CheckoutUri unset,
            // so no checkout starts.
            if (e.Result.Result.Successful == true)
            {
                // The amount comes from the service's reply rather than from the client, and the
                // charge is created uncaptured in US dollars.
                chargeRequest = new Brisaro.DataContracts.Bookeeping.ChargeRequest()
                {
                    Amount = e.Result.Result.Amount,
                    Description = this.JobDescription,
                    Customer = AuthenticationModel.DevUser,
                    JobId = e.Result.Result.JobId,
                    IsCaptured = false,
                    Currency = "USD",
                };
                // One-shot subscription: App_StripeFinished detaches itself, and an accepted order
                // takes the place of the one before it, so only the latest order handles the result.
                if (checkoutModel != null)
                    App.StripeFinished -= checkoutModel.App_StripeFinished;
                checkoutModel = this;
                App.StripeFinished += App_StripeFinished;
                // For example, an amount of 40 gives {AUTH_URL}/stripe/checkout?amt=40, and
                // setting CheckoutUri notifies bound views of the new address.
                string url = string.Format("{0}/stripe/checkout?amt={1}", DraveLio.Common.Infrastructure.Program.AUTH_URL, chargeRequest.Amount);
                this.CheckoutUrlString = url;
                this.CheckoutUri = new Uri(url);
            }
        }

        /// <summary>
        /// Unhooks first, so a second StripeFinished event cannot charge this order again.
        /// </summary>
        private void App_StripeFinished(object sender, StripeEventArgs e)
        {
            App.StripeFinished -= App_StripeFinished;
            this.FinishCheckout(e.Token);
        }

        public string CheckoutUrlString { get; set; }

        /// <summary>
        /// Whatever text the payments service returns is shown as Message, and the final updates
        /// are posted to the main thread because the code after the await may run on another
        /// thread.
        /// </summary>
        public async void FinishCheckout(string token)
        {
            string response = "";
            this.IsBusy = false;
            this.IsBusy = true;
            Stripe stripe = new Stripe(DraveLio.Common.Infrastructure.Program.PAYMENTS_URL);
            chargeRequest.Token = token;
            response = await stripe.Checkout(chargeRequest);
            Device.BeginInvokeOnMainThread(() => {
                this.IsBusy = false;
                this.Message = response;
                this.IsFinished = true;
            });
        }

        /// <summary>
        /// Stays null until an order is accepted, so a view bound to it has no address to load
        /// before then.
        /// </summary>
        public static readonly BindableProperty CheckoutUriProperty = BindableProperty.Create("CheckoutUriPropertyname", typeof(Uri), typeof(JobOrderingModel), null, BindingMode.OneWay);
        public Uri CheckoutUri
        {
            get
            {
                return (Uri)GetValue(CheckoutUriProperty);
            }
            set
            {
                SetValue(CheckoutUriProperty, value);
            }
        }

        /// <summary>
        /// Sends the current location and the home-address flag to the service, and the resolved
        /// location in the reply replaces JobLocation as a whole.
        /// </summary>
        public void GetGeocodedLocation()
        {
            this.IsBusy = true;
            svc.GeoCodeLocationCompleted += Svc_GeoCodeLocationCompleted;
            svc.GeoCodeLocationAsync(AuthenticationModel.DevUser.Token, this.JobLocation, this.UseHomeAddress);
        }

        private void Svc_GeoCodeLocationCompleted(object sender, GeoCodeLocationCompletedEventArgs e)
        {
            this.IsBusy = false;
            svc.GeoCodeLocationCompleted -= Svc_GeoCodeLocationCompleted;
            // Unlike the other handlers, this one shows the full exception text when the transport
            // fails.
            if (e.Error != null)
            {
                this.Message = e.Error.ToString();
                return;
            }
            if (e.Result.IsError)
            {
                this.Message = e.Result.Message;
                return;
            }
            JobLocation = e.Result.Result;
            // This compares references, so any user object in the reply replaces the session user,
            // even one with the same content.
            if (AuthenticationModel.DevUser != e.Result.DevUser && e.Result.DevUser != null)
            {
                AuthenticationModel.DevUser = e.Result.DevUser;
            }
        }
    }
}
