/*
 * Shows the Terms.pdf asset in a WebView once a new element is attached. It reads the asset into
 * memory, encodes it as base64 and loads it as application/pdf data. Reading the file and logging
 * the device's storage volumes share one try block, and a failure in it is only logged to Serilog.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Android.Graphics;
using System.IO;
using Android.Content;
using Android.OS;
using Android.OS.Storage;
using System.Linq;
using Android.Webkit;
using Android.App;
using Serilog;
using Android.Util;

namespace brisaro.Common.Droid.CustomRenderers
{
    public class TermsPDFRenderer : WebViewRenderer
    {

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                string pdfBase64 = null;
                try
                {
                    Resources.Assets.List("/");
                    using var inputStream = Resources.Assets.Open("Terms.pdf");
                    byte[] data = null;
                    using (MemoryStream memory = new MemoryStream())
                    {
                         inputStream.CopyTo(memory);
                         data = memory.ToArray();
                    }
// The PDF data is set before the storage volumes are logged, so a failure while logging still
// leaves the PDF to load.
pdfBase64 = Convert.ToBase64String(data);
                    StorageManager storageManager =
        Context.GetSystemService(Context.StorageService) as StorageManager;

                    IList<StorageVolume> storageVolumes = storageManager.StorageVolumes;
                    foreach (StorageVolume sv in storageVolumes)
                    {
                        Android.Util.Log.Verbose("NEXTDOOR_VOLUMES",$"Description: {sv.GetDescription(Context)}");
                    }
                }
                catch (System.Exception e1)
                {
                    // If reading the asset fails, pdfBase64 stays null and is still passed to
                    // LoadData below.
                    Serilog.Log.Error(e1, "TermsPDFRenderer");
                }
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.AllowContentAccess = true;
                Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                // The third argument tells LoadData that the data string is base64-encoded rather
                // than URL-encoded text.
                Control.LoadData(pdfBase64,"application/pdf", "base64");
            }
        }
    }
}
