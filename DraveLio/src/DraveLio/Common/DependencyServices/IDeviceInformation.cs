namespace DraveLio.Common.DependencyServices
{
    /// <summary>
    /// The device values sent to the service with UpdateDeviceInformation.
    /// </summary>
    public interface IDeviceInformation
    {
        string DeviceId { get; }

        string DeviceInformation { get; }

        string OSVersion { get; }

        string Brand { get; }

        string Carrier { get; }

        string NotificationToken { get; }
    }
}
