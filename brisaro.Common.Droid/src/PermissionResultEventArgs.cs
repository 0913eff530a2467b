/*
 * Tells ShareMainActivity listeners whether the first requested permission was granted.
 */
using System;

namespace brisaro.Common.Droid
{
    public class PermissionResultEventArgs : EventArgs
    {
        public bool Granted { get; set; }
    }
}
