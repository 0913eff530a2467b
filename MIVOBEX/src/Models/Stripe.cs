/*
 * Posts a flattened charge request as JSON to a "stripe/checkout" endpoint under a base URL and
 * returns the raw response body. One client, made in the constructor, serves every call. A
 * resolver exposing non-indexer runtime properties is also defined.
 */
using Brisaro.DataContracts.Bookeeping;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace MIVOBEX.Models
{
    public class Stripe
    {
        private HttpClient _client;
        private string baseUrl;
        public Stripe(string baseUrl)
        {
            // Plain concatenation, so baseUrl needs its own trailing slash: "api/" becomes
            // "api/stripe/".
            this.baseUrl = baseUrl + "stripe/";
            _client = new HttpClient();
        }


        public async Task<string> Checkout(ChargeRequest chargeRequest)
        {
            // Customer is flattened into SubId and UserId, so a null Customer throws here.
            var json = JsonConvert.SerializeObject(new ChargeRequestSimple
            {
                Amount = chargeRequest.Amount,
                Currency = chargeRequest.Currency,
                Description = chargeRequest.Description,
                IsCaptured = chargeRequest.IsCaptured,
                JobId = chargeRequest.JobId,
                SubId = chargeRequest.Customer.SubId,
                Token = chargeRequest.Token,
                UserId = chargeRequest.Customer.UserId
            });


            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var url = baseUrl + "checkout";
            var response = await _client.PostAsync(url, content);
            // The body is returned whatever the HTTP status, so callers must read failures from
            // the text.
            return await response.Content.ReadAsStringAsync();
        }

        private void CreateTuple(object t)
        {

        }
    }

    internal class AllPropertiesResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            // Returns runtime properties, public or not, except indexers, which need arguments to
            // read; fields are left out.
            return objectType.GetRuntimeProperties().Where(p => p.GetIndexParameters().Length == 0).Cast<MemberInfo>().ToList();
        }
    }
}
