using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    /// <summary>
    /// A button's border image; Styles.ButtonImageStyle sets its source.
    /// </summary>
    public class ButtonImage : Image
    {
    }
}
