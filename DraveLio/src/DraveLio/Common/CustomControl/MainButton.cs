using Xamarin.Forms;

namespace DraveLio.Common.CustomControl
{
    /// <summary>
    /// The app's button; ButtonId ties it to the item it stands for, and a selected button shows a border.
    /// </summary>
    public class MainButton : Button
    {
        bool isSelected;

        public MainButton(string text)
        {
            Text = text;
        }

        public long ButtonId { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                BorderColor = Color.White;
                BorderWidth = value ? 3 : 0;
            }
        }
    }
}
