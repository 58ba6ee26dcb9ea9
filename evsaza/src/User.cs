/*
 * Holds one user's id, email, password and subscription flag, set once through the constructor and
 * read-only outside the class.
 */
namespace evsaza
{
    public class User
    {
        public User(string id, string email, string password, bool subscribed)
        {
            Id = id;
            Email = email;
            Password = password;
            Subscribed = subscribed;
        }

        public string Id { get; private set; }
        public string Email { get; private set; }
        public string Password { get; private set; }
        public bool Subscribed { get; private set; }
    }
}
