using Android.App;
using Android.Content;
using Android.Net;

namespace RestAssured.Droid
{
    /// <summary>
    /// What the screens share: the logged-in user, the purchase list and the network state.
    /// </summary>
    public class MyAppUtils
    {
        private static MyAppUtils instance;
        public static MyAppUtils MyAppUtilsInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MyAppUtils();
                }
                return instance;
            }
        }

        public LoginModel UserInfo { get; set; }
        public MyPerchaseModel MyPerchase { get; set; }

        public bool NetworkAvailable
        {
            get
            {
                NetworkState state = GetNetworkState();
                return state == NetworkState.ConnectedWifi || state == NetworkState.ConnectedData;
            }
        }

        NetworkState GetNetworkState()
        {
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo info = connectivityManager.ActiveNetworkInfo;
            if (info == null || !info.IsConnected)
            {
                return NetworkState.Disconnected;
            }
            return info.Type == ConnectivityType.Wifi ? NetworkState.ConnectedWifi : NetworkState.ConnectedData;
        }
    }
}
