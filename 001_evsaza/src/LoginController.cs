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

        public User User
        {
            get;
            private set;
        }

        public bool IsRemembered => Application.Current.Properties.ContainsKey(KEY_IS_REMEMBERED) &&
                                 (bool)Application.Current.Properties[KEY_IS_REMEMBERED];

        public string CachedEmail => Application.Current.Properties.ContainsKey(KEY_EMAIL) ?
                                     Application.Current.Properties[KEY_EMAIL] as string :
                                     null;

        public string CachedPassword => Application.Current.Properties.ContainsKey(KEY_PASSWORD) ?
                                        Application.Current.Properties[KEY_PASSWORD] as string :
                                        null;

        public async Task ForgetToRememberWtf()
        {
            Application.Current.Properties.Remove(KEY_IS_REMEMBERED);
            Application.Current.Properties.Remove(KEY_EMAIL);
            Application.Current.Properties.Remove(KEY_PASSWORD);
            await Application.Current.SavePropertiesAsync();
        }

        public async Task Remember(string email, string password)
        {
            Application.Current.Properties[KEY_EMAIL] = email;
            Application.Current.Properties[KEY_PASSWORD] = password;
            Application.Current.Properties[KEY_IS_REMEMBERED] = true;
            await Application.Current.SavePropertiesAsync();
        }

        public async Task<bool> LoginWithCached()
            => await Login(CachedEmail, CachedPassword);

        public async Task<bool> Login(string email, string password)
        {
            bool loggedInSuccessfully = false;
            try
            {
                BlockTracker.SetFlags(EBlockReason.LogginIn);
                string authToken = await App.ApiService.LogInUser(email, password);
            
                if (authToken != null)
                {
                    User = new User(authToken, email, password, true);
                    App.currentUser = User;
                    loggedInSuccessfully = true;
                }

            }
            catch(Exception ex)
            {

            }
            finally
            {
                BlockTracker.UnsetFlags(EBlockReason.LogginIn);
            }
            return loggedInSuccessfully;
        }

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
            User = null;
        }
    }
}
