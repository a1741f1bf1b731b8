// Stand-in for the BestHTTP library: the JSON namespace that the SignalR delegates import.
namespace BestHTTP.JSON
{
    /// <summary>
    /// Nothing in the game calls it; it holds the namespace of the `using BestHTTP.JSON;` line.
    /// </summary>
    public static class Json
    {
    }
}
