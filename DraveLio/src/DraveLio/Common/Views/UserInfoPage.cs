/*
 * Builds a page of five labels bound to the model's Profile fields, adds a back button, and starts
 * the profile request during construction. The labels fill in once the model sets Profile.
 */
using DraveLio.Common.Infrastructure;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    /// <summary>
    /// Shows the signed-in user's name, email, mobile number, home address and rating.
    /// </summary>
    public class UserInfoPage : BaseContentPage
    {
        public UserInfoPage(UserInfoModel model) : base(model)
        {
            BindingContext = model;
            var stack = new StackLayout
            {
                Padding = new Thickness(10, 20, 10, 10),
                Children =
                {
                    Line("Profile.Name", "Name: {0}"),
                    Line("Profile.Email", "Email: {0}"),
                    Line("Profile.MobileNumber", "Mobile: {0}"),
                    Line("Profile.Address", "Home address: {0}"),
                    Line("Profile.StarRating", "Rating: {0}")
                }
            };
            MainLayout.Children.Add(stack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            AddBackButton();

            // The request is started last, after the bindings exist, so the Profile update from
            // the reply reaches them.
            model.GetUserProfileInfo();
        }

        static Label Line(string path, string format)
        {
            var label = new Label();
            // The format wraps each value; for example, a StarRating of "4" shows as "Rating: 4".
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
            return label;
        }
    }
}
