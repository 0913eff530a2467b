/*
 * Shows the legal agreement prompt during registration and walks the user through two documents
 * before the account is created. Okay opens the terms PDF in a web tab. When that tab closes, the
 * user is asked to agree, and a yes opens the privacy PDF. A yes to that second prompt calls
 * CreateUser on the model and closes the modal. A No at either prompt leaves the page open, and
 * Cancel just closes it.
 */
using System;
using System.Net;

using DraveLio.Common.Views;
using DraveLio.Common.Infrastructure;
using DraveLio.Common.CustomControl;

using Xamarin.Forms;
using DraveLio.Common.Resources;

namespace DraveLio.Common.Views
{
	public class LegalAgreements : BaseContentPage
	{
		RegistrationModel Model;

		public LegalAgreements(RegistrationModel model) : base(model)
		{
			Model = model;
			BuildView();
		}

		private void BuildView()
		{
			NoteLabel txtLabel = new NoteLabel(Strings.termsAgree);

			ContentView viewContain = new ContentView { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Fill };
			// AbsoluteLayoutFlags.All makes the whole rectangle proportional, so 0, 0, 1, 1 fills
			// the entire main layout.
			MainLayout.Children.Add(viewContain, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			StackLayout stack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Orientation = StackOrientation.Vertical };

			StackLayout buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
			MainButton agreeBtn = new MainButton (Strings.Okay);
			agreeBtn.Clicked += AgreeBtn_Clicked;
			MainButton cancelBtn = new MainButton (Strings.cancel);
			cancelBtn.Clicked += CancelBtn_Clicked;

			buttons.Children.Add(agreeBtn);
			buttons.Children.Add(cancelBtn);

			stack.Children.Add(txtLabel);
			Label terms = new Label { Text = "Terms", 
				HorizontalOptions =  LayoutOptions.Center, 
				FontAttributes = FontAttributes.Italic, 
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center, 
				TextColor = Color.Green,
			};
			terms.GestureRecognizers.Add(new TapGestureRecognizer((v, a) => { SharedApp.CurrentSharedApp.Terms_Privacy_Clicked("TERMS"); }) );

			Label privacy = new Label { Text = "Privacy",
				HorizontalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Italic, 
				FontSize = 24,
				HorizontalTextAlignment = TextAlignment.Center, 
				TextColor = Color.Green,
			};
			privacy.GestureRecognizers.Add(new TapGestureRecognizer((v, a) => { SharedApp.CurrentSharedApp.Terms_Privacy_Clicked("PRIVACY"); }));

			// Two equal star columns place Terms and Privacy side by side, each taking half the
			// width in a single auto-height row.
			var grid = new Grid{ 
				ColumnDefinitions = new ColumnDefinitionCollection {
				new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				, new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				}, 
				HorizontalOptions = LayoutOptions.Fill,
				RowDefinitions = new RowDefinitionCollection {
					new RowDefinition{ Height = GridLength.Auto }
				}
			};

			grid.Children.Add(terms, 0, 0);
			grid.Children.Add(privacy, 1, 0);
			grid.HorizontalOptions = LayoutOptions.Fill;

			// Only iOS gets the larger centred font and the Terms and Privacy links. Other
			// platforms show just the note and the buttons.
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					txtLabel.FontSize = 36;
					txtLabel.HorizontalTextAlignment = TextAlignment.Center;
					txtLabel.FontFamily = Styles.FontFamily;
					stack.Children.Add(grid);
					break;
			}

			stack.Children.Add(buttons);
			viewContain.Content = stack;
		}

		private void CancelBtn_Clicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}

		private void AgreeBtn_Clicked(object sender, EventArgs e)
		{
			launchTerms();
		}

		private void launchTerms()
		{
			String url = Program.DocumentUrl("Terms.pdf");
			IWebTab launcher = DependencyService.Get<IWebTab>();
			// DependencyService.Get returns a shared instance by default, so the handler removes
			// itself when it fires. Otherwise it would run again when the privacy tab on the same
			// launcher closes.
			launcher.DidDisappear += Launcher_Terms_DidDisappear;
			launcher.LaunchUrl(url);
		}

		private void launchPrivacy()
		{
			String url = Program.DocumentUrl("Privacy.pdf");
			IWebTab launcher = DependencyService.Get<IWebTab>();
			launcher.DidDisappear += Launcher_Privacy_DidDisappear;
			Device.BeginInvokeOnMainThread(() =>
			{
				launcher.LaunchUrl(url);
			});
		}

		async void Launcher_Privacy_DidDisappear(object sender, DraveLio.Common.Infrastructure.WebTabEventArgs e)
		{
			// A sender that is not an IWebTab skips the unsubscribe here instead of throwing.
			IWebTab launcher = sender as IWebTab;
			if (launcher != null)
			{
				launcher.DidDisappear -= Launcher_Privacy_DidDisappear;
			}

			var agree = await DisplayAlert("", "Do you agree to the preceding Privacy Policy?", "Yes", "No");
			if (agree)
			{
				finish();
			}
		}

		private void LaunchUrl()
		{
			
		}

		async void Launcher_Terms_DidDisappear(object sender, DraveLio.Common.Infrastructure.WebTabEventArgs e)
		{
			// This is a direct cast, so a sender that is not an IWebTab throws here before the
			// prompt appears.
			IWebTab launcher = (IWebTab)sender;
			launcher.DidDisappear -= Launcher_Terms_DidDisappear;

			var agree = await DisplayAlert("", "Do you agree to the preceding Terms and Conditions?", "Yes", "No");
			if (agree)
			{
				launchPrivacy();
			}
		}

		private void finish()
		{
			// The user is created before the modal is popped, and the pop is not awaited.
			Model.CreateUser();
			Navigation.PopModalAsync();
		}
	}
}
