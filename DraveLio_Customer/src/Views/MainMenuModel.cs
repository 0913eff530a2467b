/*
 * Runs a login through the shared AuthenticationModel.Model and copies its busy flag and non-blank
 * messages onto this model. LoginUser subscribes before it calls Login, so changes raised during
 * the call are seen. The handler detaches itself when the login property changes.
 */
using System.ComponentModel;

using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.Infrastructure;

using Xamarin.Forms;

namespace DraveLio_Customer.Views
{
    public class MainMenuModel : BaseModel
    {
        public async void LoginUser()
        {
            AuthenticationModel.Model.PropertyChanged += Model_PropertyChanged;
            AuthenticationModel.Model.Login(Program.IsProvider);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == BaseModel.IsBusyProperty.PropertyName)
            {
                this.IsBusy = AuthenticationModel.Model.IsBusy;
            }
            else if(e.PropertyName == AuthenticationModel.OnLoginProperty.PropertyName)
            {
                // The login signal clears busy and stops the copying until LoginUser runs again.
                this.IsBusy = false;
                AuthenticationModel.Model.PropertyChanged -= Model_PropertyChanged;

            }
            else if(e.PropertyName == BaseModel.MessageProperty.PropertyName)
            {
                // Blank messages are skipped so that an earlier message is not cleared.
                if(!string.IsNullOrWhiteSpace(AuthenticationModel.Model.Message))
                {
                    this.Message = AuthenticationModel.Model.Message;
                }
            }
        }

        public void RefreshUser()
        { }
    }
}
