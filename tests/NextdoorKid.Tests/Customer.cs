using System;
using System.IO;
using System.Text.RegularExpressions;
using brisaro.appcustomer.droid;
using StandIn;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NextdoorKid.Tests
{
    /// <summary>
    /// A person with the app on a new device: touches things on the screen by their text.
    /// </summary>
    public class Customer : IDisposable
    {
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "nk-test-" + Guid.NewGuid().ToString("N"));
        public readonly string Email = "kid" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
        public Phone Phone;

        public Customer() { Start(); }

        public void Start() { Phone = Phone.Boot(typeof(MainActivity).Assembly, DataDir); }

        public void Restart() { Phone.Quit(); Start(); }

        public string Screen => Phone.Screen;

        public string Tap(string text) => Phone.Do("tap " + Number(text));

        public string Type(string text, string value) => Phone.Do($"type {Number(text)} {value}");

        public string Do(string command) => Phone.Do(command);

        public T Main<T>(Func<T> func) => Os.Current.Call(func);

        int Number(string text)
        {
            var screen = Screen;
            foreach (Match m in Regex.Matches(screen, @"\[(\d+) ([^\]]*)\]"))
                if (m.Groups[2].Value.StartsWith(text))
                    return int.Parse(m.Groups[1].Value);
            throw new XunitException($"no '{text}' to touch on the screen:\n{screen}");
        }

        /// <summary>
        /// Signs in with a new account and fills the registration form; Register then opens the agreements.
        /// </summary>
        public void SignUp()
        {
            Tap("New account");
            Assert.Contains("RegistrationView", Screen);
            Type("First name", "Ann");
            Type("Last name", "Lee");
            Type("Email", Email);
            Type("Mobile phone", "5551234");
            Type("Home address", "12 Elm St");
            Type("City", "Springfield");
            Type("State", "IL");
            Type("Postal code", "62701");
            Tap("Register");
        }

        /// <summary>
        /// Signs up and agrees to the Terms and the Privacy Policy, which creates the user.
        /// </summary>
        public void Register()
        {
            SignUp();
            Tap("Okay");
            Do("back");
            Tap("Yes");
            Do("back");
            Tap("Yes");
            Assert.True(Phone.WaitFor("MainMenuPage"), Screen);
        }

        public void Dispose()
        {
            Phone.Quit();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
