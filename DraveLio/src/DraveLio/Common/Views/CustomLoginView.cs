/*
 * A page that centres a vertical stack of two image buttons, Google above Facebook, and attaches a
 * Clicked handler to each.
 */
using DraveLio.Common.CustomControl;
using DraveLio.Common.Views;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    public class CustomLoginView : ContentPage
    {
        public CustomLoginView()
        {
            var fbButton = new ImageButton("FB_button");
            fbButton.Clicked += FbButton_Clicked;
            var gButton = new ImageButton("btn_google_signin_light_normal_web");
            gButton.Clicked += GButton_Clicked;
            var buttons = new StackLayout 
            { 
                HorizontalOptions = LayoutOptions.Fill, 
                VerticalOptions = LayoutOptions.Center, 
                Children = { gButton, fbButton } 
            };
            var container = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // PositionProportional makes 0.5, 0.5 fractions of the free space, so the auto-sized
            // stack is centred. For example, a 200-wide stack in a 400-wide container lands at x =
            // (400 − 200) × 0.5 = 100.
            container.Children.Add(buttons, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            Content = container;
        }

        private void GButton_Clicked(object sender, System.EventArgs e)
        {
        }

        private void FbButton_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
