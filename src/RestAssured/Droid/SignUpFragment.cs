using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RestAssured.Droid
{
    public class SignUpFragment : Fragment
    {
        EditText name, email, mobile;
        MainActivity mainActivity;

        public static SignUpFragment NewInstance()
        {
            return new SignUpFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            mainActivity = (MainActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.signup_layout, container, false);
            name = (EditText)view.FindViewById(Resource.Id.name);
            email = (EditText)view.FindViewById(Resource.Id.email);
            mobile = (EditText)view.FindViewById(Resource.Id.mobile);
            TextView home = (TextView)view.FindViewById(Resource.Id.back_button);
            home.Click += delegate
            {
                mainActivity.goBack();
            };
            FrameLayout signup_button = (FrameLayout)view.FindViewById(Resource.Id.signup_button);
            signup_button.Click += delegate
            {
                signUp();
            };
            return view;
        }

        async void signUp()
        {
            if (!string.IsNullOrEmpty(name.Text) && !string.IsNullOrEmpty(email.Text) && !string.IsNullOrEmpty(mobile.Text) && !mobile.Text.StartsWith("0", StringComparison.Ordinal) && mobile.Text.Length == 10)
            {
                if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                {
                    progressBarUtil.Instance.Show();
                    List<string> user = new List<string>();
                    user.Add(name.Text);
                    user.Add(email.Text);
                    user.Add(mobile.Text);
                    LoginModel result = await NetworkUtils.NetworkUtilInstance.signUp(user);
                    if (result != null && !string.IsNullOrEmpty(result.userid))
                    {
                        Toast.MakeText(mainActivity, "Sign up successful! Please login.", ToastLength.Short).Show();
                        mainActivity.goBack();
                        mainActivity.replaceFragment(LoginFragment.NewInstance());
                    }
                    else if (result != null && result.message != null)
                    {
                        Toast.MakeText(mainActivity, result.message, ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(mainActivity, "Something went wrong please try again.", ToastLength.Short).Show();
                    }
                    progressBarUtil.Instance.Dismiss();
                }
                else
                {
                    //case when no internet connection so just toast a message
                    Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Short).Show();
                }
            }
            else
            {
                Toast.MakeText(mainActivity, "Please check all the fields", ToastLength.Short).Show();
            }
        }
    }
}
