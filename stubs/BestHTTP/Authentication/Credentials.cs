// Stand-in for the BestHTTP library: a proxy's user name and password (the game only passes them on; none are made).
namespace BestHTTP.Authentication
{
    public class Credentials
    {
    }
}
