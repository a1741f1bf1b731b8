// Stand-in for the BestHTTP library: user name and password, as a proxy carries them.
namespace BestHTTP.Authentication
{
    public class Credentials
    {
        public Credentials(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }

        public string Password { get; private set; }
    }
}
