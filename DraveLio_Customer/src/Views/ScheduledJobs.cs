/*
 * Shows the jobs of a PendingJobs model in a list page with a back button. The constructor builds
 * the list before the layout, because BuildLayout adds jobListView to the stack. The stack then
 * fills MainLayout, after which Model.UpdateJobList is called. Rows use CustomerJobListCell, and
 * any selection is cleared at once.
 */
using System.Linq;

using DraveLio_Customer.Jobs;
using Brisaro.DataContracts.Jobs;
using DraveLio.Common;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;

using MIVOBEX;

using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class ScheduledJobs : DraveLio.Common.Infrastructure.BaseContentPage
    {
        public PendingJobs Model;

        protected ListView jobListView;

        protected StackLayout mainStack;

        public ScheduledJobs(PendingJobs model):base(model)
        {
            this.Model = model;
            BuildList();
            
            BuildLayout();

            MainLayout.Children.Add(mainStack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            Model.UpdateJobList();

            base.AddBackButton();
        }

        void BuildLayout()
        {
            mainStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            mainStack.Padding = new Thickness(5, 10, 5, 5);

            mainStack.Children.Add(jobListView);
        }

        void BuildList()
        {
            jobListView = new ListView();
            jobListView.ItemsSource = Model.JobList;
            jobListView.ItemTemplate = new DataTemplate(typeof(CustomerJobListCell));
            jobListView.HasUnevenRows = true;
            jobListView.IsPullToRefreshEnabled = false;
            jobListView.SeparatorColor = Color.Orange;
            jobListView.ItemSelected += JobListView_ItemSelected;
        }

        void JobListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null raises ItemSelected again with a null item, which only
            // clears it again, so rows stay unselected.
            jobListView.SelectedItem = null;
        }
    }
}
