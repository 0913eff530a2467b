/*
 * Two request shapes for charging Amount in Currency, optionally tied to a job by JobId.
 * ChargeRequest carries the whole DeviceUser, while ChargeRequestSimple identifies the user only
 * by SubId and UserId, so it can be built and sent without a DeviceUser object.
 */
using Brisaro.DataContracts.Users;

namespace Brisaro.DataContracts.Bookeeping
{
    /// <summary>
    /// From Xamarin
    /// </summary>
    public class ChargeRequest
    {
        public decimal Amount { get; set; }

        public DeviceUser Customer { get; set; }

        public bool IsCaptured { get; set; }

        public string Description { get; set; }
        public string Currency { get; set; }
        public long JobId { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Use for Lambda
    /// </summary>
    public class ChargeRequestSimple
    {
        public string SubId { get; set; }

        public long UserId { get; set; }

        public decimal Amount { get; set; }

        public bool IsCaptured { get; set; }

        public string Description { get; set; }
        public string Currency { get; set; }
        public long JobId { get; set; }
        public string Token { get; set; }
    }

}
