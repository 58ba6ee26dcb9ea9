/*
 * Holds the signed-in user as one shared instance and keeps remember-me data in
 * Application.Current.Properties under four keys. Login asks App.ApiService for a user id while
 * the LogginIn block flag is set, and on success stores the User both here and in App.currentUser.
 * Remember saves the email and id, LoginWithCached rebuilds a password-less User from them when
 * the app is online, and ForgetToRememberWtf deletes all of that data. Each of these writes is
 * followed by SavePropertiesAsync so the change persists.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Newtonsoft.Json.Linq;

namespace evsaza
{
    public class LoginController
    {
        public static readonly LoginController Instance = new LoginController();
        private static Random _rand = new Random(); // just for simulating sending api requests to server despite it's all client side

        private const int MIN_IO_SIM_DELAY_TIME = 100;      // milliseconds
        private const int MAX_IO_SIM_DELAY_TIME = 1000;     // milliseconds
        private const string TEST_EMAIL = "tester@example.com";
        private const string TEST_PASSWORD = "<TEST_PASSWORD>";

        private const string KEY_IS_REMEMBERED  = "IS_REMEMBERED";
        private const string KEY_EMAIL          = "EMAIL";
        private const string KEY_PASSWORD       = "PASSWORD";
        private const string KEY_USER_ID        = "USER_ID";

        public User User
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true only when the key exists and holds true; a stored value that is not a bool
        /// throws on the cast.
        /// </summary>
        public bool IsRemembered => Application.Current.Properties.ContainsKey(KEY_IS_REMEMBERED) &&
                                 (bool)Application.Current.Properties[KEY_IS_REMEMBERED];

        /// <summary>
        /// The as-cast gives null for a missing key and also for a stored value that is not a
        /// string.
        /// </summary>
        public string CachedEmail => Application.Current.Properties.ContainsKey(KEY_EMAIL) ?
                                     Application.Current.Properties[KEY_EMAIL] as string :
                                     null;

        public string CachedUserId => Application.Current.Properties.ContainsKey(KEY_USER_ID) ?
                                      Application.Current.Properties[KEY_USER_ID] as string :
                                      null;

        /// <summary>
        /// Removes all four keys, including the password key that Remember itself never writes, and
        /// then saves. Removing a key that is absent does nothing.
        /// </summary>
        public async Task ForgetToRememberWtf()
        {
            Application.Current.Properties.Remove(KEY_IS_REMEMBERED);
            Application.Current.Properties.Remove(KEY_EMAIL);
            Application.Current.Properties.Remove(KEY_PASSWORD);
            Application.Current.Properties.Remove(KEY_USER_ID);
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Keeps the id the club's API gave at sign-in, never the password.
        /// </summary>
        public async Task Remember(string email, string userId)
        {
            Application.Current.Properties[KEY_EMAIL] = email;
            Application.Current.Properties[KEY_USER_ID] = userId;
            Application.Current.Properties.Remove(KEY_PASSWORD);
            // The flag is set last, and all the changes are saved in one call.
            Application.Current.Properties[KEY_IS_REMEMBERED] = true;
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Signs the remembered user in again from the kept id. As a sign-in, it needs the
        /// connection found at start.
        /// </summary>
        public Task<bool> LoginWithCached()
        {
            // Both a kept id and a live connection are needed; if either is missing, the method
            // returns false without touching User.
            if (CachedUserId == null || !App.isConnected)
            {
                return Task.FromResult(false);
            }
            // The password is null because only the id and email are kept.
            User = new User(CachedUserId, CachedEmail, null, true);
            App.currentUser = User;
            return Task.FromResult(true);
        }

        public async Task<bool> Login(string email, string password)
        {
            bool loggedInSuccessfully = false;
            try
            {
                // The login screen disables its controls while BlockTracker reports any reason
                // other than None, so the form is inert during this call.
                BlockTracker.SetFlags(EBlockReason.LogginIn);
                string userId = await App.ApiService.LogInUser(email, password);
            
                // A null id means the credentials were refused, and User stays as it was.
                if (userId != null)
                {
                    User = new User(userId, email, password, true);
                    App.currentUser = User;
                    loggedInSuccessfully = true;
                }

            }
            catch(Exception ex)
            {

            }
            finally
            {
                // Runs in finally so the flag is cleared on every path, including when the API
                // call throws; such an exception simply makes the result false.
                BlockTracker.UnsetFlags(EBlockReason.LogginIn);
            }
            return loggedInSuccessfully;
        }

        /// <summary>
        /// Checks credentials locally: it waits a random 100 to 999 ms (Random.Next excludes its
        /// upper bound), then accepts only the test email and password and gives User the id "-1".
        /// Unlike Login, it does not set App.currentUser.
        /// </summary>
        private async Task<bool> InternalLogin(string email, string password)
        {
            // pretend we're gonna wait around for a sec like we're doing an api request in the cloud
            await Task.Delay(_rand.Next(MIN_IO_SIM_DELAY_TIME, MAX_IO_SIM_DELAY_TIME));

            if(email == TEST_EMAIL && password == TEST_PASSWORD)
            {
                User = new User("-1", email, password, true);
                return true;
            }

            return false;
        }

        public void LogOut()
        {
            // Only this controller's User is cleared; the remembered keys and App.currentUser are
            // left as they are.
            User = null;
        }
    }
}
