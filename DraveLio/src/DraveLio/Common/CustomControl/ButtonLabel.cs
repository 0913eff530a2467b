using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    /// <summary>
    /// A label drawn on a button image; its look comes from Styles.ButtonLabelStyle.
    /// </summary>
    public class ButtonLabel : Label
    {
    }
}
