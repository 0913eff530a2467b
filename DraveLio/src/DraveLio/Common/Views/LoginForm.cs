/*
 * A login page that binds its username and password entries to a model shared by every instance.
 * It starts either a password login or an external Google login through that model. A login click
 * subscribes for one LoginFinished event and awaits the model, and the result either closes the
 * current modal or shows the authentication message. The PropertyChanged subscription follows the
 * page's visibility, so a hidden page does not stay attached to the shared model.
 */
using DraveLio.Common.CustomControl;
using DraveLio.Common.IdentityHelpers;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.Resources;
using System;
using Xamarin.Forms;

namespace DraveLio.Common.Views
{
    public class LoginForm : BaseContentPage
    {
        Entry userName;
        Entry password;

        /// <summary>
        /// The model is static, so every LoginForm instance shares it; a page holds its
        /// PropertyChanged subscription only while it is shown.
        /// </summary>
        static LoginFormModel Model = new LoginFormModel();

        private ImageButton googleSignIn;

        public LoginForm() : base(Model)
        {
            Model.PropertyChanged += Model_PropertyChanged;

            googleSignIn = new ImageButton("googleBtn.png");
            googleSignIn.Clicked += GoogleSignIn_Clicked;

            userName = new Entry { HorizontalOptions = LayoutOptions.Fill };
            // The model is the binding target and the entry is the source, bound two-way. Typing
            // updates UsernameProperty, and a model change rewrites the entry text.
            Model.SetBinding(LoginFormModel.UsernameProperty, new Binding(Entry.TextProperty.PropertyName, BindingMode.TwoWay, source: userName));

            password = new Entry { HorizontalOptions = LayoutOptions.Fill };
            Model.SetBinding(LoginFormModel.PasswordProperty, new Binding(Entry.TextProperty.PropertyName, BindingMode.TwoWay, source: password));

            BuildForm();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps a single subscription, even though the constructor
            // already added one and the page may appear many times.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void GoogleSignIn_Clicked(object sender, EventArgs e)
        {
            Model.ExternalLogin("Google");
        }

        private void BuildForm()
        {
			var grid = new Grid{
				ColumnDefinitions = new ColumnDefinitionCollection {new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}, new ColumnDefinition {Width = new GridLength(4, GridUnitType.Star)}, new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)} }, 
				RowDefinitions = new RowDefinitionCollection { 
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				}, 
				Margin = new Thickness(0, 50, 0, 0)
			};
			userName.HorizontalTextAlignment = TextAlignment.Start;
            userName.Placeholder = Strings.username;
            userName.TextChanged += UserName_TextChanged;
            grid.Children.Add(userName, 1, 0);

			password.HorizontalTextAlignment = TextAlignment.Start;
            password.Placeholder = Strings.password;
            password.TextChanged += Password_TextChanged;
            password.IsPassword = true;

            MainButton loginBtn = new MainButton(Strings.Login);
            loginBtn.HorizontalOptions = LayoutOptions.Center;
            loginBtn.Clicked += LoginBtn_Clicked;

			grid.Children.Add(password, 1, 1);
			googleSignIn.HorizontalOptions = LayoutOptions.Center;
			// Only two rows are defined, but the button and the Google image are placed in rows 2
			// and 3 of the middle column.
			grid.Children.Add(loginBtn, 1, 2);
			grid.Children.Add(googleSignIn, 1, 3);

			HeaderLabel headLbl = new HeaderLabel(Strings.TalneDex);
			var container = new StackLayout {
				Children = { headLbl, grid }
			};
				
			this.MainLayout.Children.Add(container, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

        private async void LoginBtn_Clicked(object sender, System.EventArgs e)
        {
            // Removing first means repeated clicks leave only one handler attached, and that
            // handler detaches itself once the result arrives.
            Model.LoginFinished -= Model_LoginFinished;
            Model.LoginFinished += Model_LoginFinished;
            await Model.OnLoginClick();
        }

        /// <summary>
        /// Success closes the modal on the UI thread, and failure copies the authentication message
        /// into the form model. The handler detaches itself, so a closed page keeps no handler.
        /// </summary>
        private void Model_LoginFinished(object sender, System.EventArgs e)
        {
            Model.LoginFinished -= Model_LoginFinished;
            // This reads the static login state of the authentication model, not anything on this
            // form's model.
            if (Brisaro.Common.IdentityHelpers.AuthenticationModel.IsLoggedIn)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This pops from the application's main page navigation, not from this page's
                    // own Navigation.
                    Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                });
            }
            else
            {
                Model.Message = Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.Message;
            }
        }

        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void UserName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
    }
}
