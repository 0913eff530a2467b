/*
 * Builds a SOAP client binding to Program.SERVICE_URL with transport security, one-minute
 * timeouts, and maximum message size and reader quotas. The static constructor builds it once, and
 * GetService rebuilds it whenever Address or Binding is null. GetService returns a new
 * NKServiceClient on every call, so event handlers attached to one client do not carry over to the
 * next.
 */
using System;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace DraveLio_Provider.Service
{
	public static class NKServiceConfig
	{
		public static EndpointAddress Address { get; set; }

		public static Binding Binding { get; set; }

		static BasicHttpSecurityMode securityMode = BasicHttpSecurityMode.Transport;

		static NKServiceConfig()
		{
			SetEndpointBinding();
		}

		static void SetEndpointBinding()
		{
			try
			{
				Address = new EndpointAddress(DraveLio.Common.Infrastructure.Program.SERVICE_URL);

				Binding = new BasicHttpBinding(securityMode)
				{
					Name = "BasicHttpsBinding",
					OpenTimeout = new TimeSpan(0, 1, 0),
					ReceiveTimeout = new TimeSpan(0, 1, 0),
					SendTimeout = new TimeSpan(0, 1, 0),
					AllowCookies = false,
					MaxReceivedMessageSize = Int32.MaxValue,
					ReaderQuotas = XmlDictionaryReaderQuotas.Max,

				};

				
			}

			catch (Exception ex)
			{

			}
		}

		public static NKServiceClient GetService()
		{
			// A failed build leaves these null, because the catch keeps the exception from
			// escaping, so this retries the build before creating the client.
			if (Address == null || Binding == null)
			{
				SetEndpointBinding();
			}

			return new NKServiceClient(Binding, Address);
		}
	}
}
