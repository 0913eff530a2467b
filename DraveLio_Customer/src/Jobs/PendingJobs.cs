/*
 * Fetches the signed-in customer's pending jobs and turns them into display rows. UpdateJobList
 * calls the service with the session user's token and hooks a one-shot completion handler. A
 * successful reply is assigned to the private customerJobs property, whose setter rebuilds
 * JobList. Each job becomes a CustomerJobViewCellItem that preformats its date, amount and text as
 * strings, so list cells bind to plain strings.
 */
using Brisaro.Common.IdentityHelpers;
using System;
using System.Collections.ObjectModel;
using Brisaro.DataContracts.Jobs;
using DraveLio_Provider.Service;
using Xamarin.Forms;

namespace DraveLio_Customer.Jobs
{
    public class PendingJobs : DraveLio.Common.Infrastructure.BaseModel
    {
        /// <summary>
        /// Private, so only this class reads or writes the raw job array, while JobList is the
        /// public view of the same data.
        /// </summary>
        private static readonly BindableProperty CustomerJobsArrayProperty = BindableProperty.Create("CustomerJobsArrayPropertyName", typeof(CustomerJob[]), typeof(PendingJobs), null, BindingMode.OneWay);

        /// <summary>
        /// Every assignment rebuilds JobList from the new array, so the two stay in step.
        /// </summary>
        private CustomerJob[] customerJobs
        {
            get
            {
                return (CustomerJob[])GetValue(CustomerJobsArrayProperty);
            }
            set
            {
                SetValue(CustomerJobsArrayProperty, value);
                AddJobsToJobList();
            }
        }

        /// <summary>
        /// The default value creator gives each instance its own empty collection, so JobList can
        /// be cleared and filled without ever being assigned, and bound views see items added in
        /// place.
        /// </summary>
        public static readonly BindableProperty CustomerJobsProperty = BindableProperty.Create("CustomerJobsPropertyName",
            typeof(ObservableCollection<CustomerJobViewCellItem>), typeof(PendingJobs), null, BindingMode.OneWay, defaultValueCreator: b => new ObservableCollection<CustomerJobViewCellItem>());
        public ObservableCollection<CustomerJobViewCellItem> JobList
        {
            get { return (ObservableCollection<CustomerJobViewCellItem>)GetValue(CustomerJobsProperty); }
            set { SetValue(CustomerJobsProperty, value); }
        }

        /// <summary>
        /// IsBusy is set before the call and cleared in the handler whatever the outcome.
        /// </summary>
        public void UpdateJobList()
        {
            this.IsBusy = true;
            svc.Customer_PendingJobsCompleted += Svc_Customer_PendingJobsCompleted;
            svc.Customer_PendingJobsAsync(AuthenticationModel.DevUser.Token);
        }

        private void Svc_Customer_PendingJobsCompleted(object sender, Customer_PendingJobsCompletedEventArgs e)
        {
            svc.Customer_PendingJobsCompleted -= Svc_Customer_PendingJobsCompleted;
            this.IsBusy = false;
            if (e.Error != null)
            {
                this.Message = DraveLio.Common.Resources.Strings.ErrorReceivingFromService;
                return;
            }
            // The user is taken from the reply before the error check, so even an error reply
            // updates the session, when it carries a user.
            if (e.Result.DevUser != null)
                AuthenticationModel.DevUser = e.Result.DevUser;
            if (e.Result.IsError)
            {
                this.Message = e.Result.Message;
                return;
            }
            // Goes through the property setter, which refreshes JobList, and on any of the errors
            // above the previous list stays as it was.
            this.customerJobs = e.Result.Result;
        }

        /// <summary>
        /// Clears and refills the same collection instead of replacing it, so an existing list
        /// binding receives change notifications.
        /// </summary>
        private void AddJobsToJobList()
        {
            this.JobList.Clear();
            foreach(CustomerJob job in customerJobs)
            {
                this.JobList.Add(new CustomerJobViewCellItem(job));
            }
        }

        public void FinishJob(CustomerJob job)
        {
        }
    }

    /// <summary>
    /// Holds one job as display-ready strings, all converted once in the constructor.
    /// </summary>
    public class CustomerJobViewCellItem : BindableObject
    {
        public static readonly BindableProperty StartDateProperty = BindableProperty.Create("StartDate", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty JobDescriptionProperty = BindableProperty.Create("JobDescription", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty ProviderNameProperty = BindableProperty.Create("ProviderNameProperty", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty JobAmountProperty = BindableProperty.Create("JobAmountPropertyName", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty JobSizeDescriptionProperty = BindableProperty.Create("JobSizeDescriptionProperty", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty ProviderCompletedOnProperty = BindableProperty.Create("ProviderCompletedOnPropertyName", typeof(string), typeof(CustomerJobViewCellItem), string.Empty, BindingMode.OneWay);

        public CustomerJobViewCellItem(CustomerJob job)
        {
            try
            {
                // StartDt is converted to local time and formatted as the abbreviated month, day,
                // four-digit year and 12-hour time with an AM/PM designator.
                DateTime dt = job.StartDt.ToLocalTime();
                this.StartDate = dt.ToString("MMM d, yyyy h:mm tt");
                this.JobDescription = job.JobDescription;
                this.ProviderName = job.ProviderName;
                // The currency format follows the current culture, so under en-US an amount of
                // 12.5 becomes $12.50.
                this.JobAmount = job.JobAmount.ToString("C");
                this.JobSizeDescription = job.JobSizeDescription;
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }

        public string StartDate
        {
            get { return (string)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        public string JobDescription
        {
            get { return (string)GetValue(JobDescriptionProperty); }
            set { SetValue(JobDescriptionProperty, value); }
        }

        public string ProviderName
        {
            get { return (string)GetValue(ProviderNameProperty); }
            set { SetValue(ProviderNameProperty, value); }
        }

        public string JobAmount
        {
            get { return GetValue(JobAmountProperty).ToString(); }
            set { SetValue(JobAmountProperty, value); }
        }

        public string JobSizeDescription
        {
            get { return (string)GetValue(JobSizeDescriptionProperty); }
            set { SetValue(JobSizeDescriptionProperty, value); }
        }

        public string ProviderCompletedOn
        {
            get { return (string)GetValue(ProviderCompletedOnProperty); }
            set { SetValue(ProviderCompletedOnProperty, value); }
        }
    }
}
