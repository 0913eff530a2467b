using Brisaro.Common.IdentityHelpers;
using DraveLio.Common.DependencyServices;
using DraveLio_Provider.Service;
using Xamarin.Forms;

namespace DraveLio.Common.Infrastructure
{
    public class DeviceInformation
    {
        /// <summary>
        /// Sends the platform's device values with the signed-in user's token; the reply is only logged on error.
        /// </summary>
        public void UpdateDeviceInformation()
        {
            var device = DependencyService.Get<IDeviceInformation>();
            var svc = NKServiceConfig.GetService();
            svc.UpdateDeviceInformationCompleted += (s, e) =>
            {
                if (e.Error != null)
                    Serilog.Log.Error(e.Error, "DeviceInformation.UpdateDeviceInformation");
            };
            svc.UpdateDeviceInformationAsync(AuthenticationModel.DevUser.Token, device.DeviceId, device.DeviceInformation, device.OSVersion, device.Brand, device.Carrier, device.NotificationToken);
        }
    }
}
