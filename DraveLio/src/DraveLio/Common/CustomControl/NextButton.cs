/*
 * A button whose caption is set to "Next" when it is constructed.
 */
using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    public class NextButton : Button
    {
        public NextButton()
        {
            Text = "Next";
        }
    }
}
