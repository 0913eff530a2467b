using DraveLio.Common.CustomControl;
using DraveLio.Common.Views;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    /// <summary>
    /// Centres a vertical stack of image buttons in the middle of the page.
    /// </summary>
    public class CustomLoginView : ContentPage
    {
        public CustomLoginView()
        {
            var fButton = new ImageButton("FB_button");
            fButton.Clicked += FbButton_Clicked;
            var gBtn = new ImageButton("btn_google_signin_light_normal_web");
            gBtn.Clicked += GButton_Clicked;
            var button = new StackLayout 
            { 
                HorizontalOptions = LayoutOptions.Fill, 
                VerticalOptions = LayoutOptions.Center, 
                Children = { gBtn, fButton } 
            };
            var container = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // With PositionProportional, 0.5, 0.5 centres the stack and AutoSize lets it take its
            // natural size.
            container.Children.Add(button, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            Content = container;
        }

        /// <summary>
        /// Both click handlers are empty, so tapping either button has no effect.
        /// </summary>
        private void GButton_Clicked(object sender, System.EventArgs e)
        {
        }

        private void FbButton_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
