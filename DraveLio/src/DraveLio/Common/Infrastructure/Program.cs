using System;
using System.Net;

namespace DraveLio.Common.Infrastructure
{
    /// <summary>
    /// Run-wide values: the app kind, the sign-in state and the addresses, each read once from its
    /// environment variable with the service's own address as the default.
    /// </summary>
    public static class Program
    {
        public static bool IsProvider { get; set; }

        /// <summary>
        /// Made once per run, sent with the sign-in address and expected back in its callback.
        /// </summary>
        public static readonly string State = Guid.NewGuid().ToString("N");

        public static string AUTH_URL = Setting("NK_AUTH_URL", "https://authentication.example");
        public static string STRIPE_CONNECT_URL = Setting("NK_STRIPE_CONNECT_URL", "https://authentication.example/stripe/connect");
        public static string SERVICE_URL = Setting("NK_SERVICE_URL", "https://services.sample-host.example/v0.0.1.12/NKService.svc");
        public static string PAYMENTS_URL = Setting("NK_PAYMENTS_URL", "https://services.example/api/v0.1.1/api/MIVOBEX/");
        public static string STRIPE_CONNECT_API = Setting("NK_STRIPE_CONNECT_API", "https://services.sample-host.example/api/v0.1.1/api/MIVOBEX//stripe/connect");
        public static string DOCS_VIEWER = Setting("NK_DOCS_VIEWER", "http://docs.google.com/gview?embedded=true&url={0}");

        /// <summary>
        /// The document viewer's address for a document of the sign-in site's content folder. The
        /// document's address is URL-encoded so it can be passed as a query value to the viewer.
        /// </summary>
        public static string DocumentUrl(string document)
        {
            return string.Format(DOCS_VIEWER, WebUtility.UrlEncode(AUTH_URL + "/content/" + document));
        }

        static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }
    }
}
