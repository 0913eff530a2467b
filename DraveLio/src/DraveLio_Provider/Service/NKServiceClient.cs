// The WCF client proxy for NKService.svc, in the event-based async shape svcutil generates for Xamarin.
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Brisaro.DataContracts.Infrastructure;
using Brisaro.DataContracts.Jobs;
using Brisaro.DataContracts.Users;
using Location = Brisaro.DataContracts.Location.Location;

namespace DraveLio_Provider.Service
{
    /// <summary>
    /// Declares the contract that the client's channel speaks. Each operation is a Begin/End pair.
    /// The contract namespace and name, and every Action and ReplyAction string, must match the
    /// service exactly. If they differ, the service cannot dispatch the request, or the reply
    /// cannot be matched to the call. ConfigurationName is the key WCF uses when it looks this
    /// contract up in configuration.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "INKService", ConfigurationName = "DraveLio_Provider.Service.INKService")]
    public interface INKService
    {
        /// <summary>
        /// AsyncPattern = true makes WCF treat BeginJobs_GetTypes and EndJobs_GetTypes as a single
        /// operation, named from the Begin method without its prefix. The End method's return type
        /// decides what the reply is deserialized into: here a ServiceResponse wrapping an array of
        /// job types.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/Jobs_GetTypes", ReplyAction = "http://tempuri.org/INKService/Jobs_GetTypesResponse")]
        IAsyncResult BeginJobs_GetTypes(string idToken, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Must be given the IAsyncResult that the matching Begin call returned. It blocks until
        /// the reply arrives and rethrows any fault or communication failure.
        /// </summary>
        ServiceResponse<JobType[]> EndJobs_GetTypes(IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/Job_SubmitNew", ReplyAction = "http://tempuri.org/INKService/Job_SubmitNewResponse")]
        IAsyncResult BeginJob_SubmitNew(string idToken, JobRequest request, AsyncCallback callback, object asyncState);
        ServiceResponse<JobResponse> EndJob_SubmitNew(IAsyncResult result);

        /// <summary>
        /// Location here is the alias set up in the using directives, so the request argument and
        /// the reply payload are both that data-contract Location type.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/GeoCodeLocation", ReplyAction = "http://tempuri.org/INKService/GeoCodeLocationResponse")]
        IAsyncResult BeginGeoCodeLocation(string token, Location location, bool useHomeAddress, AsyncCallback callback, object asyncState);
        ServiceResponse<Location> EndGeoCodeLocation(IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/Customer_PendingJobs", ReplyAction = "http://tempuri.org/INKService/Customer_PendingJobsResponse")]
        IAsyncResult BeginCustomer_PendingJobs(string token, AsyncCallback callback, object asyncState);
        ServiceResponse<CustomerJob[]> EndCustomer_PendingJobs(IAsyncResult result);

        /// <summary>
        /// Unlike most operations here, this one takes no token; the user object is the whole
        /// request.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/GetUser_Auth0", ReplyAction = "http://tempuri.org/INKService/GetUser_Auth0Response")]
        IAsyncResult BeginGetUser_Auth0(Auth0User_Xam user, AsyncCallback callback, object asyncState);
        ServiceResponse<DeviceUser> EndGetUser_Auth0(IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/RefreshUserInfo", ReplyAction = "http://tempuri.org/INKService/RefreshUserInfoResponse")]
        IAsyncResult BeginRefreshUserInfo(string token, bool isProvider, AsyncCallback callback, object asyncState);
        ServiceResponse<DeviceUser> EndRefreshUserInfo(IAsyncResult result);

        /// <summary>
        /// Its reply payload is the same Auth0User_Xam type that BeginGetUser_Auth0 takes as input,
        /// so a result from this call can be passed straight to that one.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/GetAuth0User_FromCode", ReplyAction = "http://tempuri.org/INKService/GetAuth0User_FromCodeResponse")]
        IAsyncResult BeginGetAuth0User_FromCode(string code, AsyncCallback callback, object asyncState);
        ServiceResponse<Auth0User_Xam> EndGetAuth0User_FromCode(IAsyncResult result);

        /// <summary>
        /// Identifies the caller by user name and password instead of a token; both travel as
        /// ordinary request parameters.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/GetUser", ReplyAction = "http://tempuri.org/INKService/GetUserResponse")]
        IAsyncResult BeginGetUser(string userName, string password, AsyncCallback callback, object asyncState);
        ServiceResponse<DeviceUser> EndGetUser(IAsyncResult result);

        /// <summary>
        /// Returns the same ServiceResponse&lt;DeviceUser&gt; shape as GetUser, GetUser_Auth0 and
        /// RefreshUserInfo, so one result handler can serve all four.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/CreateUser", ReplyAction = "http://tempuri.org/INKService/CreateUserResponse")]
        IAsyncResult BeginCreateUser(string token, User user, Location homeLocation, AsyncCallback callback, object asyncState);
        ServiceResponse<DeviceUser> EndCreateUser(IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/GetUserProfileInfo", ReplyAction = "http://tempuri.org/INKService/GetUserProfileInfoResponse")]
        IAsyncResult BeginGetUserProfileInfo(string token, AsyncCallback callback, object asyncState);
        ServiceResponse<UserProfileInfo> EndGetUserProfileInfo(IAsyncResult result);

        /// <summary>
        /// The only operation whose reply is the non-generic ServiceResponse, with no payload type.
        /// Its seven strings come before the callback, and this order is the one the client's
        /// argument array must follow.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/INKService/UpdateDeviceInformation", ReplyAction = "http://tempuri.org/INKService/UpdateDeviceInformationResponse")]
        IAsyncResult BeginUpdateDeviceInformation(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken, AsyncCallback callback, object asyncState);
        ServiceResponse EndUpdateDeviceInformation(IAsyncResult result);
    }

    public partial class NKServiceClient : ClientBase<INKService>, INKService
    {
        /// <summary>
        /// Takes the binding and address from the caller instead of reading an endpoint from
        /// configuration. ClientBase creates and opens the underlying channel lazily, on first use
        /// of Channel, so constructing the client sends nothing.
        /// </summary>
        public NKServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Raised once for each Jobs_GetTypesAsync call when that call ends, whether it succeeded,
        /// failed or was cancelled. ClientBase posts it through the synchronization context
        /// captured when the call started, so a call made on the UI thread reports back on it. If
        /// no handler is attached, the outcome is dropped.
        /// </summary>
        public event EventHandler<Jobs_GetTypesCompletedEventArgs> Jobs_GetTypesCompleted;

        /// <summary>
        /// An explicit interface implementation, reachable only through an INKService reference;
        /// this is why the OnBegin and OnEnd helpers cast this. It forwards to Channel, the proxy
        /// WCF builds from the contract, which serializes the request and starts sending it.
        /// </summary>
        IAsyncResult INKService.BeginJobs_GetTypes(string idToken, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginJobs_GetTypes(idToken, callback, asyncState);
        }

        /// <summary>
        /// Any fault or transport exception surfaces here, inside the End delegate. InvokeAsync
        /// then carries it to the completion callback as Error instead of letting it escape.
        /// </summary>
        ServiceResponse<JobType[]> INKService.EndJobs_GetTypes(IAsyncResult result)
        {
            return Channel.EndJobs_GetTypes(result);
        }

        /// <summary>
        /// The Begin delegate handed to InvokeAsync. It unpacks the argument array built in
        /// Jobs_GetTypesAsync, so index 0 must match that array's layout. A wrong index or type
        /// throws InvalidCastException here.
        /// </summary>
        IAsyncResult OnBeginJobs_GetTypes(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string idToken = (string)inValues[0];
            return ((INKService)this).BeginJobs_GetTypes(idToken, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single return value in a one-element array, because InvokeAsync hands results
        /// around as object[]. The event args read it back from index 0.
        /// </summary>
        object[] OnEndJobs_GetTypes(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndJobs_GetTypes(result) };
        }

        /// <summary>
        /// InvokeAsync posts this callback with an InvokeAsyncCompletedEventArgs as its state. The
        /// callback copies Results, Error, Cancelled and UserState into the typed args. After a
        /// failure, Error is set and Results is null, which is why the Result getter checks for
        /// errors before indexing.
        /// </summary>
        void OnJobs_GetTypesCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            // The ?. operator reads the event field once, so a handler removed on another thread
            // between the null test and the call cannot cause a NullReferenceException.
            Jobs_GetTypesCompleted?.Invoke(this, new Jobs_GetTypesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        /// <summary>
        /// Passes a null userState. Handlers of concurrent calls made through this overload
        /// therefore cannot tell the calls apart by UserState.
        /// </summary>
        public void Jobs_GetTypesAsync(string idToken)
        {
            Jobs_GetTypesAsync(idToken, null);
        }

        public void Jobs_GetTypesAsync(string idToken, object userState)
        {
            // Returns without waiting for the reply. InvokeAsync runs the Begin delegate, then the
            // End delegate once the reply is in, then posts the completed callback.
            InvokeAsync(OnBeginJobs_GetTypes, new object[] { idToken }, OnEndJobs_GetTypes, OnJobs_GetTypesCompleted, userState);
        }

        public event EventHandler<Job_SubmitNewCompletedEventArgs> Job_SubmitNewCompleted;

        IAsyncResult INKService.BeginJob_SubmitNew(string idToken, JobRequest request, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginJob_SubmitNew(idToken, request, callback, asyncState);
        }

        ServiceResponse<JobResponse> INKService.EndJob_SubmitNew(IAsyncResult result)
        {
            return Channel.EndJob_SubmitNew(result);
        }

        /// <summary>
        /// Reads idToken from index 0 and the request from index 1, the order in which
        /// Job_SubmitNewAsync builds the array. Swapping the two there would fail the cast here.
        /// </summary>
        IAsyncResult OnBeginJob_SubmitNew(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string idToken = (string)inValues[0];
            JobRequest request = (JobRequest)inValues[1];
            return ((INKService)this).BeginJob_SubmitNew(idToken, request, callback, asyncState);
        }

        object[] OnEndJob_SubmitNew(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndJob_SubmitNew(result) };
        }

        void OnJob_SubmitNewCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            Job_SubmitNewCompleted?.Invoke(this, new Job_SubmitNewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void Job_SubmitNewAsync(string idToken, JobRequest request)
        {
            Job_SubmitNewAsync(idToken, request, null);
        }

        public void Job_SubmitNewAsync(string idToken, JobRequest request, object userState)
        {
            // A null request is boxed into the array and passed through unchanged; none of these
            // methods checks arguments for null.
            InvokeAsync(OnBeginJob_SubmitNew, new object[] { idToken, request }, OnEndJob_SubmitNew, OnJob_SubmitNewCompleted, userState);
        }

        public event EventHandler<GeoCodeLocationCompletedEventArgs> GeoCodeLocationCompleted;

        IAsyncResult INKService.BeginGeoCodeLocation(string token, Location location, bool useHomeAddress, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGeoCodeLocation(token, location, useHomeAddress, callback, asyncState);
        }

        ServiceResponse<Location> INKService.EndGeoCodeLocation(IAsyncResult result)
        {
            return Channel.EndGeoCodeLocation(result);
        }

        IAsyncResult OnBeginGeoCodeLocation(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string token = (string)inValues[0];
            Location location = (Location)inValues[1];
            // (bool) unboxes the value, so the element must be a boxed bool. A null or any other
            // type there throws InvalidCastException or NullReferenceException rather than
            // defaulting to false.
            bool useHomeAddress = (bool)inValues[2];
            return ((INKService)this).BeginGeoCodeLocation(token, location, useHomeAddress, callback, asyncState);
        }

        object[] OnEndGeoCodeLocation(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndGeoCodeLocation(result) };
        }

        void OnGeoCodeLocationCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            GeoCodeLocationCompleted?.Invoke(this, new GeoCodeLocationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void GeoCodeLocationAsync(string token, Location location, bool useHomeAddress)
        {
            GeoCodeLocationAsync(token, location, useHomeAddress, null);
        }

        public void GeoCodeLocationAsync(string token, Location location, bool useHomeAddress, object userState)
        {
            // useHomeAddress is boxed at position 2 here and unboxed from index 2 in
            // OnBeginGeoCodeLocation.
            InvokeAsync(OnBeginGeoCodeLocation, new object[] { token, location, useHomeAddress }, OnEndGeoCodeLocation, OnGeoCodeLocationCompleted, userState);
        }

        /// <summary>
        /// Fires for each Customer_PendingJobsAsync call. A reply carrying an empty job array still
        /// comes through Result normally, whereas a failed call makes Result throw.
        /// </summary>
        public event EventHandler<Customer_PendingJobsCompletedEventArgs> Customer_PendingJobsCompleted;

        IAsyncResult INKService.BeginCustomer_PendingJobs(string token, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginCustomer_PendingJobs(token, callback, asyncState);
        }

        ServiceResponse<CustomerJob[]> INKService.EndCustomer_PendingJobs(IAsyncResult result)
        {
            return Channel.EndCustomer_PendingJobs(result);
        }

        IAsyncResult OnBeginCustomer_PendingJobs(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string token = (string)inValues[0];
            return ((INKService)this).BeginCustomer_PendingJobs(token, callback, asyncState);
        }

        object[] OnEndCustomer_PendingJobs(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndCustomer_PendingJobs(result) };
        }

        void OnCustomer_PendingJobsCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            Customer_PendingJobsCompleted?.Invoke(this, new Customer_PendingJobsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void Customer_PendingJobsAsync(string token)
        {
            Customer_PendingJobsAsync(token, null);
        }

        public void Customer_PendingJobsAsync(string token, object userState)
        {
            // Each call creates its own argument array and async operation, so several calls may
            // be outstanding at once. All of them report through the same
            // Customer_PendingJobsCompleted event, and userState is the way to match each report
            // to its call.
            InvokeAsync(OnBeginCustomer_PendingJobs, new object[] { token }, OnEndCustomer_PendingJobs, OnCustomer_PendingJobsCompleted, userState);
        }

        public event EventHandler<GetUser_Auth0CompletedEventArgs> GetUser_Auth0Completed;

        IAsyncResult INKService.BeginGetUser_Auth0(Auth0User_Xam user, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetUser_Auth0(user, callback, asyncState);
        }

        ServiceResponse<DeviceUser> INKService.EndGetUser_Auth0(IAsyncResult result)
        {
            return Channel.EndGetUser_Auth0(result);
        }

        IAsyncResult OnBeginGetUser_Auth0(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The user object is the only element of the argument array, at index 0.
            Auth0User_Xam user = (Auth0User_Xam)inValues[0];
            return ((INKService)this).BeginGetUser_Auth0(user, callback, asyncState);
        }

        object[] OnEndGetUser_Auth0(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndGetUser_Auth0(result) };
        }

        void OnGetUser_Auth0Completed(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            GetUser_Auth0Completed?.Invoke(this, new GetUser_Auth0CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void GetUser_Auth0Async(Auth0User_Xam user)
        {
            GetUser_Auth0Async(user, null);
        }

        public void GetUser_Auth0Async(Auth0User_Xam user, object userState)
        {
            // These methods do not chain calls. To feed a GetAuth0User_FromCode result into this
            // call, start it from the GetAuth0User_FromCodeCompleted handler, once Result is
            // available.
            InvokeAsync(OnBeginGetUser_Auth0, new object[] { user }, OnEndGetUser_Auth0, OnGetUser_Auth0Completed, userState);
        }

        public event EventHandler<RefreshUserInfoCompletedEventArgs> RefreshUserInfoCompleted;

        IAsyncResult INKService.BeginRefreshUserInfo(string token, bool isProvider, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginRefreshUserInfo(token, isProvider, callback, asyncState);
        }

        ServiceResponse<DeviceUser> INKService.EndRefreshUserInfo(IAsyncResult result)
        {
            return Channel.EndRefreshUserInfo(result);
        }

        IAsyncResult OnBeginRefreshUserInfo(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string token = (string)inValues[0];
            // isProvider is unboxed from index 1, after the token at index 0. RefreshUserInfoAsync
            // must keep that order.
            bool isProvider = (bool)inValues[1];
            return ((INKService)this).BeginRefreshUserInfo(token, isProvider, callback, asyncState);
        }

        object[] OnEndRefreshUserInfo(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndRefreshUserInfo(result) };
        }

        void OnRefreshUserInfoCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            RefreshUserInfoCompleted?.Invoke(this, new RefreshUserInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void RefreshUserInfoAsync(string token, bool isProvider)
        {
            RefreshUserInfoAsync(token, isProvider, null);
        }

        public void RefreshUserInfoAsync(string token, bool isProvider, object userState)
        {
            // The bool is boxed when the array is built; it is unboxed again in
            // OnBeginRefreshUserInfo.
            InvokeAsync(OnBeginRefreshUserInfo, new object[] { token, isProvider }, OnEndRefreshUserInfo, OnRefreshUserInfoCompleted, userState);
        }

        public event EventHandler<GetAuth0User_FromCodeCompletedEventArgs> GetAuth0User_FromCodeCompleted;

        IAsyncResult INKService.BeginGetAuth0User_FromCode(string code, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetAuth0User_FromCode(code, callback, asyncState);
        }

        ServiceResponse<Auth0User_Xam> INKService.EndGetAuth0User_FromCode(IAsyncResult result)
        {
            return Channel.EndGetAuth0User_FromCode(result);
        }

        IAsyncResult OnBeginGetAuth0User_FromCode(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The code string is the only input, at index 0.
            string code = (string)inValues[0];
            return ((INKService)this).BeginGetAuth0User_FromCode(code, callback, asyncState);
        }

        object[] OnEndGetAuth0User_FromCode(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndGetAuth0User_FromCode(result) };
        }

        void OnGetAuth0User_FromCodeCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            GetAuth0User_FromCodeCompleted?.Invoke(this, new GetAuth0User_FromCodeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void GetAuth0User_FromCodeAsync(string code)
        {
            GetAuth0User_FromCodeAsync(code, null);
        }

        public void GetAuth0User_FromCodeAsync(string code, object userState)
        {
            // The result arrives as ServiceResponse<Auth0User_Xam> through
            // GetAuth0User_FromCodeCompletedEventArgs.Result.
            InvokeAsync(OnBeginGetAuth0User_FromCode, new object[] { code }, OnEndGetAuth0User_FromCode, OnGetAuth0User_FromCodeCompleted, userState);
        }

        public event EventHandler<GetUserCompletedEventArgs> GetUserCompleted;

        IAsyncResult INKService.BeginGetUser(string userName, string password, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetUser(userName, password, callback, asyncState);
        }

        ServiceResponse<DeviceUser> INKService.EndGetUser(IAsyncResult result)
        {
            return Channel.EndGetUser(result);
        }

        IAsyncResult OnBeginGetUser(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string userName = (string)inValues[0];
            // Both values are strings, so swapping indexes 0 and 1 would still cast. The user name
            // would then be sent as the password, and the password as the user name.
            string password = (string)inValues[1];
            return ((INKService)this).BeginGetUser(userName, password, callback, asyncState);
        }

        object[] OnEndGetUser(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndGetUser(result) };
        }

        void OnGetUserCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            GetUserCompleted?.Invoke(this, new GetUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void GetUserAsync(string userName, string password)
        {
            GetUserAsync(userName, password, null);
        }

        public void GetUserAsync(string userName, string password, object userState)
        {
            // userName goes into position 0 and password into position 1, matching the reads in
            // OnBeginGetUser.
            InvokeAsync(OnBeginGetUser, new object[] { userName, password }, OnEndGetUser, OnGetUserCompleted, userState);
        }

        public event EventHandler<CreateUserCompletedEventArgs> CreateUserCompleted;

        IAsyncResult INKService.BeginCreateUser(string token, User user, Location homeLocation, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginCreateUser(token, user, homeLocation, callback, asyncState);
        }

        ServiceResponse<DeviceUser> INKService.EndCreateUser(IAsyncResult result)
        {
            return Channel.EndCreateUser(result);
        }

        IAsyncResult OnBeginCreateUser(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The three casts use positions 0, 1 and 2, matching the array that CreateUserAsync
            // builds: token, user, homeLocation.
            string token = (string)inValues[0];
            User user = (User)inValues[1];
            Location homeLocation = (Location)inValues[2];
            return ((INKService)this).BeginCreateUser(token, user, homeLocation, callback, asyncState);
        }

        object[] OnEndCreateUser(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndCreateUser(result) };
        }

        void OnCreateUserCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            CreateUserCompleted?.Invoke(this, new CreateUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void CreateUserAsync(string token, User user, Location homeLocation)
        {
            CreateUserAsync(token, user, homeLocation, null);
        }

        public void CreateUserAsync(string token, User user, Location homeLocation, object userState)
        {
            // homeLocation is the aliased data-contract Location, the same type GeoCodeLocation
            // sends and returns.
            InvokeAsync(OnBeginCreateUser, new object[] { token, user, homeLocation }, OnEndCreateUser, OnCreateUserCompleted, userState);
        }

        public event EventHandler<GetUserProfileInfoCompletedEventArgs> GetUserProfileInfoCompleted;

        IAsyncResult INKService.BeginGetUserProfileInfo(string token, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginGetUserProfileInfo(token, callback, asyncState);
        }

        ServiceResponse<UserProfileInfo> INKService.EndGetUserProfileInfo(IAsyncResult result)
        {
            return Channel.EndGetUserProfileInfo(result);
        }

        IAsyncResult OnBeginGetUserProfileInfo(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string token = (string)inValues[0];
            return ((INKService)this).BeginGetUserProfileInfo(token, callback, asyncState);
        }

        object[] OnEndGetUserProfileInfo(IAsyncResult result)
        {
            return new object[] { ((INKService)this).EndGetUserProfileInfo(result) };
        }

        /// <summary>
        /// Follows the same repackaging as the other completion callbacks; the payload type differs
        /// only in the cast inside GetUserProfileInfoCompletedEventArgs.Result.
        /// </summary>
        void OnGetUserProfileInfoCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            GetUserProfileInfoCompleted?.Invoke(this, new GetUserProfileInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void GetUserProfileInfoAsync(string token)
        {
            GetUserProfileInfoAsync(token, null);
        }

        public void GetUserProfileInfoAsync(string token, object userState)
        {
            // Only the token is sent; the profile returned depends on the token alone.
            InvokeAsync(OnBeginGetUserProfileInfo, new object[] { token }, OnEndGetUserProfileInfo, OnGetUserProfileInfoCompleted, userState);
        }

        public event EventHandler<UpdateDeviceInformationCompletedEventArgs> UpdateDeviceInformationCompleted;

        IAsyncResult INKService.BeginUpdateDeviceInformation(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken, AsyncCallback callback, object asyncState)
        {
            return Channel.BeginUpdateDeviceInformation(token, deviceId, deviceInformation, osVersion, brand, carrier, notificationToken, callback, asyncState);
        }

        ServiceResponse INKService.EndUpdateDeviceInformation(IAsyncResult result)
        {
            return Channel.EndUpdateDeviceInformation(result);
        }

        /// <summary>
        /// All seven inputs are strings, so a shifted index still casts and the call still goes
        /// out, but with values under the wrong parameter names. The positions must match
        /// UpdateDeviceInformationAsync exactly.
        /// </summary>
        IAsyncResult OnBeginUpdateDeviceInformation(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string token = (string)inValues[0];
            string deviceId = (string)inValues[1];
            string deviceInformation = (string)inValues[2];
            string osVersion = (string)inValues[3];
            string brand = (string)inValues[4];
            string carrier = (string)inValues[5];
            string notificationToken = (string)inValues[6];
            return ((INKService)this).BeginUpdateDeviceInformation(token, deviceId, deviceInformation, osVersion, brand, carrier, notificationToken, callback, asyncState);
        }

        object[] OnEndUpdateDeviceInformation(IAsyncResult result)
        {
            // There is still exactly one element, holding the untyped ServiceResponse, even though
            // the reply carries no payload type.
            return new object[] { ((INKService)this).EndUpdateDeviceInformation(result) };
        }

        void OnUpdateDeviceInformationCompleted(object state)
        {
            var e = (InvokeAsyncCompletedEventArgs)state;
            UpdateDeviceInformationCompleted?.Invoke(this, new UpdateDeviceInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }

        public void UpdateDeviceInformationAsync(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken)
        {
            UpdateDeviceInformationAsync(token, deviceId, deviceInformation, osVersion, brand, carrier, notificationToken, null);
        }

        public void UpdateDeviceInformationAsync(string token, string deviceId, string deviceInformation, string osVersion, string brand, string carrier, string notificationToken, object userState)
        {
            // Builds the array in contract order: token, deviceId, deviceInformation, osVersion,
            // brand, carrier, notificationToken.
            InvokeAsync(OnBeginUpdateDeviceInformation, new object[] { token, deviceId, deviceInformation, osVersion, brand, carrier, notificationToken }, OnEndUpdateDeviceInformation, OnUpdateDeviceInformationCompleted, userState);
        }
    }

    public partial class Jobs_GetTypesCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds the End delegate's output: a one-element array on success, null when the call
        /// failed.
        /// </summary>
        readonly object[] results;

        /// <summary>
        /// Hands the exception, cancelled flag and userState to AsyncCompletedEventArgs, which
        /// exposes them as Error, Cancelled and UserState.
        /// </summary>
        public Jobs_GetTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<JobType[]> Result
        {
            get
            {
                // If Error is set, RaiseExceptionIfNecessary throws TargetInvocationException
                // wrapping it. If the call was cancelled, it throws InvalidOperationException.
                // Only when neither holds is results[0] read, which keeps the getter from indexing
                // a null array. Callers can test Error and Cancelled first to avoid the exception.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<JobType[]>)results[0];
            }
        }
    }

    public partial class Job_SubmitNewCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// As with the other args classes, this is a one-element array on success and null on
        /// failure.
        /// </summary>
        readonly object[] results;

        public Job_SubmitNewCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<JobResponse> Result
        {
            get
            {
                // The error and cancel check comes before the index. Reading Result on a failed
                // submission therefore throws TargetInvocationException rather than
                // NullReferenceException.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<JobResponse>)results[0];
            }
        }
    }

    public partial class GeoCodeLocationCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Carries the array that OnEndGeoCodeLocation produced.
        /// </summary>
        readonly object[] results;

        public GeoCodeLocationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<Location> Result
        {
            get
            {
                // Guards the read of results[0] in the same way; the cast to the aliased Location
                // response must match what EndGeoCodeLocation returned.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<Location>)results[0];
            }
        }
    }

    public partial class Customer_PendingJobsCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public Customer_PendingJobsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<CustomerJob[]> Result
        {
            get
            {
                // An error or cancellation throws here before the cast; a successful reply with no
                // jobs reaches the cast normally.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<CustomerJob[]>)results[0];
            }
        }
    }

    public partial class GetUser_Auth0CompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public GetUser_Auth0CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<DeviceUser> Result
        {
            get
            {
                // Same guard as the other Result getters; the payload is a DeviceUser response.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<DeviceUser>)results[0];
            }
        }
    }

    public partial class RefreshUserInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public RefreshUserInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<DeviceUser> Result
        {
            get
            {
                // Throws for a failed or cancelled refresh; otherwise returns the DeviceUser
                // response from index 0.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<DeviceUser>)results[0];
            }
        }
    }

    public partial class GetAuth0User_FromCodeCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public GetAuth0User_FromCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<Auth0User_Xam> Result
        {
            get
            {
                // Guarded read of the Auth0User_Xam response, which can be passed on to
                // GetUser_Auth0Async.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<Auth0User_Xam>)results[0];
            }
        }
    }

    public partial class GetUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public GetUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<DeviceUser> Result
        {
            get
            {
                // A failed GetUser call throws here, as TargetInvocationException with the
                // original exception as its inner exception.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<DeviceUser>)results[0];
            }
        }
    }

    public partial class CreateUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public CreateUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<DeviceUser> Result
        {
            get
            {
                // Guarded the same way; the payload is the DeviceUser response that CreateUser
                // returns.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<DeviceUser>)results[0];
            }
        }
    }

    public partial class GetUserProfileInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        readonly object[] results;

        public GetUserProfileInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse<UserProfileInfo> Result
        {
            get
            {
                // Throws on failure or cancellation before casting to the profile response.
                RaiseExceptionIfNecessary();
                return (ServiceResponse<UserProfileInfo>)results[0];
            }
        }
    }

    public partial class UpdateDeviceInformationCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Also a one-element array on success, even though the payload is untyped.
        /// </summary>
        readonly object[] results;

        public UpdateDeviceInformationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ServiceResponse Result
        {
            get
            {
                // The cast targets the non-generic ServiceResponse to match
                // EndUpdateDeviceInformation. Reading it still throws first if the call failed or
                // was cancelled.
                RaiseExceptionIfNecessary();
                return (ServiceResponse)results[0];
            }
        }
    }
}
