using System;
using System.ComponentModel;
using DraveLio.Common.Resources;
using Xamarin.Forms;

namespace DraveLio.Common.Infrastructure
{
    /// <summary>
    /// A page whose content is MainLayout, showing its model's busy state and messages.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        readonly BaseModel model;

        public AbsoluteLayout MainLayout { get; private set; }

        /// <summary>
        /// Raised after a message alert is closed and the message cleared.
        /// </summary>
        public event EventHandler MessageBoxClosed;

        public BaseContentPage(BaseModel model)
        {
            this.model = model;
            MainLayout = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill };

            var busy = new ActivityIndicator();
            busy.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(BaseModel.IsBusyProperty.PropertyName, source: model));
            MainLayout.Children.Add(busy, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            Content = MainLayout;
        }

        /// <summary>
        /// The page follows its model's messages while it has a Parent, so a page taken off the
        /// screen is not kept by a model that outlives it.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            model.PropertyChanged -= Model_PropertyChanged;
            if (Parent != null)
                model.PropertyChanged += Model_PropertyChanged;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == BaseModel.MessageProperty.PropertyName && !string.IsNullOrWhiteSpace(model.Message))
                ShowMessage();
        }

        public void ShowMessage()
        {
            var message = model.Message;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DisplayAlert(Strings.NextdoorKid, message, Strings.Okay);
                model.Message = null;
                MessageBoxClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void AddBackButton()
        {
            var back = new Button { Text = "Back" };
            back.Clicked += (s, e) => Navigation.PopAsync();
            MainLayout.Children.Add(back, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
        }
    }
}
