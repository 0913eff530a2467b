/*
 * Shows one centered button that reports its click count.
 */
using Xamarin.Forms;

namespace MIVOBEX
{
	public class MIVOBEX : ContentPage
	{
		public MIVOBEX ()
		{
			Button button = new Button { Text="Click Me!" };
			button.VerticalOptions = LayoutOptions.CenterAndExpand;
			button.HorizontalOptions =  LayoutOptions.CenterAndExpand;
			int clicked = 0;
			button.Clicked += (s, e) => {
				// Postfix increment means the first click shows "Clicked: 0", the second "Clicked:
				// 1".
				button.Text = "Clicked: " + (clicked++).ToString();
			};
			Content = button;
		}
	}
}
