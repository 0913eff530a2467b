/*
 * Sends a StripeConnectReturn as JSON to the Stripe connect API endpoint and parses the reply as a
 * BaseResponse. The result is reported through the static StripeCallbackFinished event with a null
 * sender. HandleCallback is async void and cannot be awaited, so callers subscribe first and learn
 * the outcome only from the event.
 */
using System;
using DraveLio.Common.Resources;
using Brisaro.DataContracts.Stripe;
using Brisaro.DataContracts.ResponseTypes;
using System.Net.Http;
using System.Text;
using Serilog;
using Newtonsoft.Json;

namespace DraveLio_Provider.Models
{
	public class StripeProvider
	{
        public static async void HandleCallback(StripeConnectReturn connectReturn)
		{
            try
            {
                // Replaces any token in the incoming object with the stored access token before it
                // is serialized.
                connectReturn.AccessToken = DraveLio.Common.Helpers.Settings.AccessToken;
                var client = new HttpClient();
                var response = await( await client.PostAsync(
               DraveLio.Common.Infrastructure.Program.STRIPE_CONNECT_API,
               new StringContent(JsonConvert.SerializeObject(connectReturn), Encoding.UTF8, "application/json")
           )).Content.ReadAsStringAsync();

                var svcResponse = JsonConvert.DeserializeObject<BaseResponse>(response);

                CallbackFinished(svcResponse);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Message: {error_message}", ex.Message);

                // Any exception becomes an error BaseResponse carrying the exception's message, so
                // subscribers still hear back.
                CallbackFinished(new BaseResponse(){ IsError = true, Message = ex.Message });
            }
		}


		public static event EventHandler<CallbackEventArgs> StripeCallbackFinished;
		static void CallbackFinished(BaseResponse response)
		{
			// With no subscriber the response is dropped.
			if (StripeCallbackFinished != null)
			{
				StripeCallbackFinished(null, new CallbackEventArgs(response));
			}
		}

	}

	public class CallbackEventArgs: EventArgs
	{
		public BaseResponse BaseResponse { get; set; }

		public CallbackEventArgs(BaseResponse baseResponse)
		{
			BaseResponse = baseResponse;
		}
	}
}
