/*
 * Lists connection states: unknown, Wi-Fi, mobile data or disconnected. Unknown is the zero
 * default.
 */
namespace RestAssured.Droid
{
    public enum NetworkState
    {
        Unknown = 0,
        ConnectedWifi,
        ConnectedData,
        Disconnected
    }
}
