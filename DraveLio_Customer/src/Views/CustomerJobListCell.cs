/*
 * Builds the list row for a pending job: a large header label above a small description label,
 * each bound by property name to the row's CustomerJobViewCellItem. The two label classes set font
 * size, colour and alignment, and the description label also shortens long text.
 */
using DraveLio_Customer.Jobs;
using Brisaro.DataContracts.Jobs;
using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class CustomerJobListCell : ViewCell
    {
        public CustomerJobListCell()
        {
            ListHeaderLabel StartDateLabel = new ListHeaderLabel();
            // The binding path is the name given to the bindable property, which matches the
            // item's CLR property of the same name.
            StartDateLabel.SetBinding(Label.TextProperty, CustomerJobViewCellItem.StartDateProperty.PropertyName, BindingMode.TwoWay);

            ListDescriptionLabel JobDescriptionLabel = new ListDescriptionLabel();
            JobDescriptionLabel.SetBinding(Label.TextProperty, CustomerJobViewCellItem.JobDescriptionProperty.PropertyName, BindingMode.OneWay);

            // There is one auto-width column, and the labels are placed as (view, column, row) in
            // rows 0 and 1.
            Grid grid = new Grid
            {
                Padding = new Thickness(5, 5, 5, 5),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                },
                Children =
                    {
                        {StartDateLabel, 0,0},
                        {JobDescriptionLabel, 0,1}
                    }
            };
            View = grid;

        }
    }

    public class ListHeaderLabel : Label
    {
        public ListHeaderLabel()
        {
            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            TextColor = Color.Black;
            HorizontalTextAlignment = TextAlignment.Start;
            VerticalTextAlignment = TextAlignment.Center;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
        }
    }

    public class ListDescriptionLabel : Label
    {
        public ListDescriptionLabel()
        {
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            TextColor = Color.Black;
            HorizontalTextAlignment = TextAlignment.Start;
            VerticalTextAlignment = TextAlignment.Center;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
        }

        /// <summary>
        /// Setting Text here raises this method again, but the new text is 15 characters long and
        /// fails the check, so a 20-character text ends up as its first 12 characters plus "...".
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
            {
                if (Text != null && Text.Length > 15)
                {
                    Text = Text.Substring(0, 12) + "...";
                }
            }
        }
    }
}
