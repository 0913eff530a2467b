/*
 * The platform sign-in contract. Login, Logout or SocialLogin starts a flow, and
 * AuthenticationFinished hands over the returned tokens as an Auth0User_Xam.
 */
using System;
using Brisaro.DataContracts.Users;

namespace DraveLio.Common.IdentityHelpers
{
    /// <summary>
    /// The platform's sign-in through the identity provider.
    /// </summary>
    public interface IAuth0Service
    {
        event EventHandler<Auth0EventArgs> AuthenticationFinished;

        void Login();

        void Logout();

        void SocialLogin(string provider);
    }

    public class Auth0EventArgs : EventArgs
    {
        public Auth0User_Xam User { get; set; }
    }
}
