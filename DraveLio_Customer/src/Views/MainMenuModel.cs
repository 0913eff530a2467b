using System.ComponentModel;

using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.Infrastructure;

using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class MainMenuModel : DraveLio.Common.Infrastructure.BaseModel
    {
        /// <summary>
        /// Subscribe before calling Login so busy, message and login changes raised during the call
        /// are already mirrored onto this model.
        /// </summary>
        public async void LoginUser()
        {
            Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.PropertyChanged += Model_PropertyChanged;
            Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.Login(Program.IsProvider);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the authentication model's busy state so this menu shows the same activity
            // indicator while login runs.
            if(e.PropertyName == DraveLio.Common.Infrastructure.BaseModel.IsBusyProperty.PropertyName)
            {
                this.IsBusy = Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.IsBusy;
            }
            else if(e.PropertyName == AuthenticationModel.OnLoginProperty.PropertyName)
            {
                // OnLogin marks the end of the attempt, so the busy flag is cleared and the
                // handler detached; later changes on the shared model no longer reach this menu.
                this.IsBusy = false;
                Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.PropertyChanged -= Model_PropertyChanged;

            }
            else if(e.PropertyName == BaseModel.MessageProperty.PropertyName)
            {
                // Blank messages are ignored, so a cleared message on the authentication model
                // leaves the last one shown here.
                if(!string.IsNullOrWhiteSpace(Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.Message))
                {
                    this.Message = Brisaro.Common.IdentityHelpers.AuthenticationModel.Model.Message;
                }
            }
        }

        public void RefreshUser()
        { }
    }
}
