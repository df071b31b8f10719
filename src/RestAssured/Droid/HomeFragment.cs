using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RestAssured.Droid
{
    /// <summary>
    /// The start screen: the login link until a user is logged in, then that user's purchases.
    /// </summary>
    public class HomeFragment : Fragment
    {
        MainActivity mainActivity;
        LinearLayout purchase_list;

        public static HomeFragment NewInstance()
        {
            return new HomeFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            mainActivity = (MainActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.home_layout, container, false);
            TextView login = view.FindViewById<TextView>(Resource.Id.login);
            login.Click += delegate { mainActivity.replaceFragment(LoginFragment.NewInstance()); };
            purchase_list = view.FindViewById<LinearLayout>(Resource.Id.purchase_list);
            if (MyAppUtils.MyAppUtilsInstance.UserInfo != null)
            {
                login.Visibility = ViewStates.Gone;
                if (MyAppUtils.MyAppUtilsInstance.MyPerchase == null)
                {
                    callMyPerchase();
                }
                else
                {
                    makeList();
                }
            }
            return view;
        }

        async void callMyPerchase()
        {
            if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
            {
                progressBarUtil.Instance.Show();
                MyPerchaseModel myperchasemodel = await NetworkUtils.NetworkUtilInstance.myPerchase(MyAppUtils.MyAppUtilsInstance.UserInfo.userid);
                if (myperchasemodel != null)
                {
                    MyAppUtils.MyAppUtilsInstance.MyPerchase = myperchasemodel;
                    makeList();
                }
                else
                {
                    Toast.MakeText(mainActivity, "Something went wrong please try again.", ToastLength.Short).Show();
                }
                progressBarUtil.Instance.Dismiss();
            }
            else
            {
                Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Short).Show();
            }
        }

        private void makeList()
        {
            var details = MyAppUtils.MyAppUtilsInstance.MyPerchase.details;
            for (int i = 0; i < details.Count; i++)
            {
                int position = i;
                TextView t_name = new TextView(mainActivity);
                t_name.TextSize = 15;
                t_name.SetTextColor(ColorStateList.ValueOf(Color.Black));
                t_name.Text = details[i].ProductName;
                t_name.Click += delegate { mainActivity.replaceFragment(MyPerchaseDetailFragment.NewInstance(position)); };
                purchase_list.AddView(t_name);
            }
        }
    }
}
