using System;
using DraveLio_Provider.Service;
using Xamarin.Forms;

namespace DraveLio.Common.Infrastructure
{
    /// <summary>
    /// Busy state and message shared by every model, with its own service client.
    /// </summary>
    public class BaseModel : BindableObject, IDisposable
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(bool), typeof(BaseModel), false);

        public static readonly BindableProperty MessageProperty = BindableProperty.Create("Message", typeof(string), typeof(BaseModel), null);

        protected NKServiceClient svc = NKServiceConfig.GetService();

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// A page built on this model shows a non-blank message as an alert and clears it once closed.
        /// </summary>
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public void Dispose()
        {
            svc.Abort();
        }
    }
}
