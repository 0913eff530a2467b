/*
 * Declares the app's [Application] class, which only passes the Java handle on to
 * SharedApplication's constructor.
 */
using System;
using Android.App;
using Android.Runtime;
using brisaro.Common.Droid;

namespace brisaro.appcustomer.droid
{
    [Application]
    public class MainApplication : SharedApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
