using System;

namespace brisaro.Common.Droid.Authentication
{
    /// <summary>
    /// Used by PermissionActivity and kept separate from the like-named type in the Droid
    /// namespace.
    /// </summary>
    public class PermissionResultEventArgs : EventArgs
    {
        public bool Granted { get; set; }
    }
}
