/*
 * A label whose text is set when it is constructed.
 */
using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    public class HeaderLabel : Label
    {
        public HeaderLabel(string text)
        {
            Text = text;
        }
    }
}
