using System;

namespace DraveLio.Common.Infrastructure
{
    /// <summary>
    /// Opens an address in a browser tab and reports when the person comes back from it.
    /// </summary>
    public interface IWebTab
    {
        event EventHandler<WebTabEventArgs> DidDisappear;

        void LaunchUrl(string url);
    }

    public class WebTabEventArgs : EventArgs
    {
    }
}
