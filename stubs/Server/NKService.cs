// Stand-in for the NKService backend, hosted sign-in and Stripe pages: the NKService SOAP contract, done in memory.
using System.Globalization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Text.Json;
using Brisaro.DataContracts.Infrastructure;
using Brisaro.DataContracts.Jobs;
using Brisaro.DataContracts.ResponseTypes;
using Brisaro.DataContracts.Users;
using Location = Brisaro.DataContracts.Location.Location;

namespace NKStandIn
{
    /// <summary>
    /// The operations of the app's channel contract (NKServiceClient.cs), with the same names, so the wire names match.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "INKService")]
    public interface INKService
    {
        [OperationContract] ServiceResponse<JobType[]> Jobs_GetTypes(string idToken);
        [OperationContract] ServiceResponse<JobResponse> Job_SubmitNew(string idToken, JobRequest request);
        [OperationContract] ServiceResponse<Location> GeoCodeLocation(string token, Location location, bool useHomeAddress);
        [OperationContract] ServiceResponse<CustomerJob[]> Customer_PendingJobs(string token);
        [OperationContract] ServiceResponse<DeviceUser> GetUser_Auth0(Auth0User_Xam user);
        [OperationContract] ServiceResponse<DeviceUser> RefreshUserInfo(string token, bool isProvider);
        [OperationContract] ServiceResponse<Auth0User_Xam> GetAuth0User_FromCode(string code);
        [OperationContract] ServiceResponse<DeviceUser> GetUser(string userName, string password);
        [OperationContract] ServiceResponse<DeviceUser> CreateUser(string token, User user, Location homeLocation);
        [OperationContract] ServiceResponse<UserProfileInfo> GetUserProfileInfo(string token);
        [OperationContract] ServiceResponse UpdateDeviceInformation(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken);
    }

    /// <summary>
    /// One person made by the sign-in stand-in: its tokens and what the service stored for it.
    /// </summary>
    public class Account
    {
        public DeviceUser DevUser { get; set; }
        public string IdToken { get; set; }
        public string Code { get; set; }
        public User User { get; set; }
        public Location Home { get; set; }
        public Dictionary<string, string> Device { get; set; }
        public bool StripeConnected { get; set; }
        public List<CustomerJob> Jobs { get; } = new List<CustomerJob>();

        public bool Knows(string token) => token != null && (token == DevUser.Token || token == IdToken);

        public string Label => User?.Email ?? DevUser.Name ?? "Account " + DevUser.UserId;
    }

    public class NKService : INKService
    {
        const string UnknownToken = "Unknown token: please sign in again.";

        public List<Account> Accounts { get; } = new List<Account>();

        readonly JobType[] jobTypes;

        long lastJobId;

        public NKService(IWebHostEnvironment env)
        {
            jobTypes = JsonSerializer.Deserialize<JobType[]>(File.ReadAllText(Path.Combine(env.ContentRootPath, "jobtypes.json")),
                new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
        }

        /// <summary>
        /// The sign-in stand-in's work: the account with that id, or a new one that still has to register.
        /// </summary>
        public Account SignIn(long? userId)
        {
            lock (Accounts)
            {
                if (userId != null)
                    return Accounts.Find(a => a.DevUser.UserId == userId);
                var account = new Account
                {
                    DevUser = new DeviceUser { UserId = Accounts.Count + 1, SubId = Guid.NewGuid().ToString(), Token = NewToken(), NeedsToRegister = true },
                    IdToken = NewToken(),
                    Code = NewToken(),
                };
                Accounts.Add(account);
                return account;
            }
        }

        public BaseResponse StripeConnect(string accessToken)
        {
            lock (Accounts)
            {
                var account = accessToken == null ? null : Accounts.Find(a => a.DevUser.Token == accessToken);
                if (account == null)
                    return new BaseResponse { IsError = true, Message = "Stripe Connect needs the access token of a signed-in user.", AccessToken = accessToken };
                account.StripeConnected = true;
                return new BaseResponse { Message = "Stripe Connect recorded for " + account.Label + ".", AccessToken = accessToken };
            }
        }

        public ServiceResponse<JobType[]> Jobs_GetTypes(string idToken) => Answer(a => a.Knows(idToken), a => jobTypes);

        public ServiceResponse<JobResponse> Job_SubmitNew(string idToken, JobRequest request) => Answer(a => a.Knows(request?.CustomerIdentifier), a =>
        {
            Require(a.Knows(idToken), "The id token is not the customer's.");
            var type = jobTypes.FirstOrDefault(t => t.ID == request.JobType?.ID);
            var size = type?.SizeDescriptions.FirstOrDefault(s => s.ID == request.SizeDescription?.ID);
            Require(size != null, "Choose a job type and one of its sizes.");
            Require(request.JobLocation != null && !string.IsNullOrWhiteSpace(request.Description), "The job needs a location and a description.");
            var job = new JobResponse { Successful = true, JobId = Interlocked.Increment(ref lastJobId), Amount = size.JobRate.Amount, StartDateTime = request.StartDateTime };
            a.Jobs.Add(new CustomerJob { StartDt = job.StartDateTime, JobDescription = request.Description, JobAmount = job.Amount, JobSizeDescription = size.Description, ProviderName = "" });
            return job;
        });

        public ServiceResponse<Location> GeoCodeLocation(string token, Location location, bool useHomeAddress) => Answer(a => a.Knows(token), a =>
        {
            Require(!useHomeAddress || a.Home != null, "No home address is registered.");
            return useHomeAddress ? a.Home : Geocode(location);
        });

        public ServiceResponse<CustomerJob[]> Customer_PendingJobs(string token) => Answer(a => a.Knows(token), a => a.Jobs.ToArray());

        public ServiceResponse<DeviceUser> GetUser_Auth0(Auth0User_Xam user) => Answer(a => a.DevUser.Token == user?.AccessToken, a => a.DevUser);

        public ServiceResponse<DeviceUser> RefreshUserInfo(string token, bool isProvider) => Answer(a => a.Knows(token), a => a.DevUser);

        public ServiceResponse<Auth0User_Xam> GetAuth0User_FromCode(string code) =>
            Answer(a => code != null && a.Code == code, a => new Auth0User_Xam { AccessToken = a.DevUser.Token, IdToken = a.IdToken }, "Unknown sign-in code.");

        public ServiceResponse<DeviceUser> GetUser(string userName, string password) =>
            Answer(a => a.User != null && string.Equals(a.User.Email, userName, StringComparison.OrdinalIgnoreCase), a => a.DevUser, "No registered user has that email.");

        public ServiceResponse<DeviceUser> CreateUser(string token, User user, Location homeLocation) => Answer(a => a.Knows(token), a =>
        {
            Require(!string.IsNullOrWhiteSpace(user?.FirstName) && !string.IsNullOrWhiteSpace(user.Email), "Registration needs a name and an email.");
            a.Home = Geocode(homeLocation);
            user.ID = a.DevUser.UserId;
            user.SubId = a.DevUser.SubId;
            a.User = user;
            a.DevUser.Name = (user.FirstName + " " + user.LastName).Trim();
            a.DevUser.NeedsToRegister = false;
            return a.DevUser;
        });

        public ServiceResponse<UserProfileInfo> GetUserProfileInfo(string token) => Answer(a => a.Knows(token), a => new UserProfileInfo
        {
            Name = a.DevUser.Name,
            Email = a.User?.Email,
            MobileNumber = a.User?.MobilePhone,
            Address = a.Home == null ? null : string.Join(", ", new[] { a.Home.Address, a.Home.Address1, a.Home.City, (a.Home.State + " " + a.Home.PostalCode).Trim() }.Where(s => !string.IsNullOrWhiteSpace(s))),
        });

        public ServiceResponse UpdateDeviceInformation(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken)
        {
            var r = Answer(a => a.Knows(token), a => a.Device = new Dictionary<string, string>
            {
                ["DeviceId"] = deviceId, ["DeviceInformation"] = deviceInformation, ["OSVersion"] = osVersion,
                ["Brand"] = brand, ["Carrier"] = carrier, ["NotificationToken"] = notificationToken,
            });
            return new ServiceResponse(r.DevUser) { IsError = r.IsError, Message = r.Message };
        }

        /// <summary>
        /// Finds the caller's account and does the work for it; an unknown caller or a failed Require gives IsError with a Message.
        /// </summary>
        ServiceResponse<T> Answer<T>(Predicate<Account> caller, Func<Account, T> work, string unknown = UnknownToken)
        {
            lock (Accounts)
            {
                var account = Accounts.Find(caller);
                if (account == null)
                    return new ServiceResponse<T> { IsError = true, Message = unknown };
                try
                {
                    return new ServiceResponse<T>(account.DevUser) { Result = work(account) };
                }
                catch (ArgumentException ex)
                {
                    return new ServiceResponse<T>(account.DevUser) { IsError = true, Message = ex.Message };
                }
            }
        }

        static void Require(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }

        /// <summary>
        /// A plain geocoder: coordinates without an address get an address made from them, an address without
        /// coordinates gets coordinates made from its text (the same text always gives the same place).
        /// </summary>
        static Location Geocode(Location l)
        {
            var text = l == null ? "" : string.Join(", ", new[] { l.Address, l.Address1, l.City, l.State, l.PostalCode }.Where(s => !string.IsNullOrWhiteSpace(s)));
            Require(text != "" || (l?.Latitude != null && l.Longitude != null), "The location needs an address or coordinates.");
            if (text == "")
                l.Address = string.Format(CultureInfo.InvariantCulture, "Near {0:0.00000}, {1:0.00000}", l.Latitude, l.Longitude);
            else if (l.Latitude == null || l.Longitude == null)
            {
                var h = SHA256.HashData(Encoding.UTF8.GetBytes(text.ToUpperInvariant()));
                l.Latitude = Math.Round(30m + 15m * BitConverter.ToUInt16(h, 0) / ushort.MaxValue, 6);
                l.Longitude = Math.Round(-120m + 45m * BitConverter.ToUInt16(h, 2) / ushort.MaxValue, 6);
            }
            return l;
        }

        static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
    }
}
