/*
 * Makes a Xamarin.Forms Image act as a button: a tap recognizer added in the constructor forwards
 * each tap to the Clicked event, with this image as sender.
 */
using Xamarin.Forms;

namespace DraveLio.Common.Views {
    public class ImageButton : Image {
        public ImageButton(string image) {
            Source = image;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Gesture_Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void Gesture_Tapped(object sender, System.EventArgs e) {
            OnClick();
        }

        public event System.EventHandler Clicked;
        private void OnClick() {
            // Clicked is null when no handler is subscribed, so the tap is then ignored.
            if (Clicked != null) {
                Clicked(this, new System.EventArgs());
            }
        }
    }
}
