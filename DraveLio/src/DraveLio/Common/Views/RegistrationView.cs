/*
 * A registration page whose entries bind by path to a RegistrationModel, including the nested
 * HomeLocation fields. Register opens LegalAgreements modally with the same model instance, so the
 * values typed here are the ones that get sent. The page also watches the shared authentication
 * model. When DevUser changes to a user who no longer needs to register, the page stops watching
 * and removes itself from whichever stack holds it.
 */
using System.ComponentModel;
using System.Linq;
using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.CustomControl;
using DraveLio.Common.Infrastructure;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    /// <summary>
    /// The registration form. Its button leads through the legal agreements, which create the user;
    /// the page closes once the signed-in user no longer needs to register.
    /// </summary>
    public class RegistrationView : BaseContentPage
    {
        readonly RegistrationModel Model;

        public RegistrationView() : this(new RegistrationModel())
        {
        }

        RegistrationView(RegistrationModel model) : base(model)
        {
            Model = model;
            BindingContext = model;

            var registerBtn = new MainButton("Register");
            registerBtn.Clicked += (s, e) => Navigation.PushModalAsync(new LegalAgreements(Model));

            var form = new StackLayout
            {
                Padding = new Thickness(10),
                Children =
                {
                    Field("FirstName", "First name"),
                    Field("LastName", "Last name"),
                    Field("Email", "Email"),
                    Field("MobilePhone", "Mobile phone"),
                    Field("HomeLocation.Address", "Home address"),
                    Field("HomeLocation.Address1", "Address line 2"),
                    Field("HomeLocation.City", "City"),
                    Field("HomeLocation.State", "State"),
                    Field("HomeLocation.PostalCode", "Postal code"),
                    registerBtn
                }
            };
            MainLayout.Children.Add(new ScrollView { Content = form }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // This subscription is removed only in Auth_PropertyChanged, once registration has
            // completed.
            AuthenticationModel.Model.PropertyChanged += Auth_PropertyChanged;
        }

        static Entry Field(string path, string placeholder)
        {
            var entry = new Entry { Placeholder = placeholder };
            // The path resolves against BindingContext, which is the model, so "HomeLocation.City"
            // reaches the City of the nested Location.
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }

        void Auth_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other properties, a null user and a user still marked NeedsToRegister are all
            // ignored. A sign-in that still requires registration therefore leaves the page open.
            if (e.PropertyName != AuthenticationModel.DevUserProperty.PropertyName || AuthenticationModel.DevUser == null || AuthenticationModel.DevUser.NeedsToRegister)
                return;
            AuthenticationModel.Model.PropertyChanged -= Auth_PropertyChanged;
            // Opened modally after sign-in, or pushed from the menu.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The check runs on the main thread when the page is removed. A page that is not
                // on the modal stack is popped from the navigation stack instead.
                if (Navigation.ModalStack.Contains(this))
                    Navigation.PopModalAsync();
                else
                    Navigation.PopAsync();
            });
        }
    }
}
