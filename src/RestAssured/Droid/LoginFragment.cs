/*
 * Runs a two-step login by mobile number: the button first asks the server for an OTP, then sends
 * the mobile number and OTP, saves the returned user and opens the home screen. The text of
 * login_text is the shared step switch: "GET OTP" means request a code, and any other value means
 * log in. While the fragment is resumed, an SMS broadcast receiver is registered and a
 * MessagingCenter subscription on "smslogin" passes an incoming code to smsOtp, which fills the
 * OTP field and calls the parameterless login. OnCreateView must run first, because the view
 * fields are assigned in login(View); OnPause removes both registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace RestAssured.Droid
{
    public class LoginFragment : Fragment, ISMSReciever
    {
        /// <summary>
        /// These view references are assigned in login(View), so they stay null until OnCreateView
        /// has run.
        /// </summary>
        EditText otp, mobile;
        TextView login_text, otp_message, resend_otp;
        /// <summary>
        /// A new receiver is created on each OnResume and unregistered in OnPause, which keeps
        /// registration and unregistration paired.
        /// </summary>
        private BroadcastReceiver1 _receiver;
        /// <summary>
        /// Set in OnCreate by casting the host Activity, so hosting this fragment in any other
        /// activity type throws InvalidCastException.
        /// </summary>
        MainActivity mainActivity;
        /// <summary>
        /// A static instance shared by both NewInstance overloads.
        /// </summary>
        private static LoginFragment frag;
        /// <summary>
        /// Holds the "from" argument, or null when the fragment was created without arguments.
        /// </summary>
        string from;

        /// <summary>
        /// Always builds a new fragment with the page name in its bundle and makes it the cached
        /// instance. A later parameterless NewInstance then returns this same object, with its
        /// "from" argument still set.
        /// </summary>
        public static LoginFragment NewInstance(string frompage)
        {
            Bundle b = new Bundle();
            b.PutString("from", frompage);
            frag = new LoginFragment();
            frag.Arguments = b;
            return frag;
        }
        /// <summary>
        /// Creates an argument-less fragment only when nothing is cached; otherwise it returns the
        /// existing instance unchanged.
        /// </summary>
        public static LoginFragment NewInstance()
        {
            if (frag == null)
            {
                frag = new LoginFragment();
                frag.Arguments = null;
            }
            return frag;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mainActivity = (MainActivity)Activity;
            // Arguments is null for a fragment made by the parameterless NewInstance, so from then
            // stays null.
            if (Arguments != null)
            {
                from = Arguments.GetString("from");
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.login_layout, container, false);
            TextView signup = (TextView)view.FindViewById(Resource.Id.signup);
            // Pops the current screen before showing sign-up, so the login screen is replaced
            // instead of stacked.
            signup.Click += delegate
            {
                mainActivity.goBack();
                mainActivity.replaceFragment(SignUpFragment.NewInstance());
            };
            TextView home = (TextView)view.FindViewById(Resource.Id.back_button);
            home.Click += delegate
            {
                movetohome();
            };
            // The click handlers can only be wired here, because the views exist only after
            // inflation.
            login(view);
            return view;
        }

        private void movetohome()
        {
            mainActivity.goBack();
        }

        private void login(View view)
        {
            FrameLayout login_button = (FrameLayout)view.FindViewById(Resource.Id.login_button);
            mobile = (EditText)view.FindViewById(Resource.Id.mobile);
            otp = (EditText)view.FindViewById(Resource.Id.otp);
            login_text = (TextView)view.FindViewById(Resource.Id.login_text);
            otp_message = (TextView)view.FindViewById(Resource.Id.otp_message);
            resend_otp = (TextView)view.FindViewById(Resource.Id.resend_otp);
            resend_otp.Click +=delegate
            {
                resendOtp();
            };
            // This label is the step state that the click handler reads. Setting it here means
            // every newly created view starts at the OTP request step.
            login_text.Text = "GET OTP";
            login_button.Click += async delegate
            {

                if (login_text.Text == "GET OTP")
                {
                    // A number is accepted only if it has exactly 10 characters and no leading
                    // zero. For example, "9876543210" passes, while "0987654321" and "98765" both
                    // show "Please check all the fields".
                    if (!string.IsNullOrEmpty(mobile.Text) && !mobile.Text.StartsWith("0", StringComparison.Ordinal) && mobile.Text.Length == 10)
                    {
                        if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                        {
                            progressBarUtil.Instance.Show();

                            OTPModel result = await NetworkUtils.NetworkUtilInstance.getOTPData(mobile.Text);
                            // A result with a null message counts as "OTP sent". The fragment then
                            // shows the OTP controls and switches the label to "LOGIN". If result
                            // itself is null, neither branch runs and only the spinner is
                            // dismissed.
                            if (result != null && result.message == null)
                            {
                                otp.Visibility = Android.Views.ViewStates.Visible;
                                otp_message.Visibility = Android.Views.ViewStates.Visible;
                                resend_otp.Visibility = Android.Views.ViewStates.Visible;
                                login_text.Text = "LOGIN";
                            }
                            else if (result != null && result.message != null)
                            {
                                Toast.MakeText(mainActivity, result.message, ToastLength.Long).Show();

                            }
                            // This runs after either branch, so the spinner is hidden whether the
                            // request succeeded or returned a message.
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
                else
                {
                    // This outer check only tests that both fields are non-empty; the number
                    // format is checked below, after the network check.
                    if (!string.IsNullOrEmpty(mobile.Text) && !string.IsNullOrEmpty(otp.Text))
                    {
                        if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                        {
                            if (!string.IsNullOrEmpty(otp.Text) && !string.IsNullOrEmpty(mobile.Text) && !mobile.Text.StartsWith("0", StringComparison.Ordinal) && mobile.Text.Length == 10)
                            {
                                progressBarUtil.Instance.Show();
                                List<string> credentials = new List<string>();
                                credentials.Add(mobile.Text);
                                credentials.Add(this.otp.Text);
                                // The credentials list is ordered with the mobile number first and
                                // the OTP second.
                                LoginModel userInfo = await NetworkUtils.NetworkUtilInstance.getLoginData(credentials);
                                // A login succeeds only when a non-empty userid comes back; a
                                // non-null model without one is treated as failure.
                                if (userInfo != null && !string.IsNullOrEmpty(userInfo.userid))
                                {
                                    LoginTable table = new LoginTable();
                                    table.Email = userInfo.email;
                                    table.Name = userInfo.name;
                                    table.UserId = userInfo.userid;
                                    table.Mobile = userInfo.mobile;
                                    // The user is stored in the shared app state before it is
                                    // persisted, so it is already set while the database write is
                                    // awaited.
                                    MyAppUtils.MyAppUtilsInstance.UserInfo = userInfo;
                                    await PersistanceUtils.PersistanceUtilsInstance.insertUpdateLoginData(table);
                                    // Pops the login screen and then shows home, the same
                                    // pop-then-replace pattern used for sign-up.
                                    mainActivity.goBack();
                                    mainActivity.replaceFragment(HomeFragment.NewInstance());
                                    Toast.MakeText(mainActivity, "Login Successfull!", ToastLength.Short).Show();
                                }
                                else
                                {
                                    // On failure, the OTP controls are hidden and the label
                                    // reverts, so the user must request a new code. With no server
                                    // message, a generic toast is shown.
                                    this.otp.Visibility = Android.Views.ViewStates.Gone;
                                    otp_message.Visibility = Android.Views.ViewStates.Gone;
                                    resend_otp.Visibility = Android.Views.ViewStates.Gone;
                                    login_text.Text = "GET OTP";
                                    if (userInfo != null && userInfo.message != null)
                                    {
                                        Toast.MakeText(mainActivity, userInfo.message, ToastLength.Short).Show();

                                    }
                                    else
                                    {
                                        Toast.MakeText(mainActivity, "Something went wrong please try again.", ToastLength.Short).Show();

                                    }
                                }
                                progressBarUtil.Instance.Dismiss();

                            }
                            else
                            {
                                Toast.MakeText(mainActivity, "Please check all the fields", ToastLength.Short).Show();
                                
                            }
                        }
                        else
                        {
                            //case when no internet connection so just toast a message
                            Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Short).Show();
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Requests a code for the current mobile text without validating it. The result is
        /// discarded, so the only feedback is the spinner.
        /// </summary>
        async void resendOtp()
        {
            if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
            {
                progressBarUtil.Instance.Show();

                await NetworkUtils.NetworkUtilInstance.getOTPData(mobile.Text);
                progressBarUtil.Instance.Dismiss();
            }
            else
            {
                Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Short).Show();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            _receiver = new BroadcastReceiver1();
            // Listens for incoming SMS broadcasts for as long as the fragment is resumed.
            mainActivity.RegisterReceiver(_receiver, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));
            registersms();
        }

        private void registersms()
        {
            // The handler unsubscribes before handling the message, so one message triggers at
            // most one login. OnResume subscribes again the next time the fragment comes to the
            // front.
            Xamarin.Forms.MessagingCenter.Subscribe<LoginFragment, String>(this, "smslogin", (sender, arg) =>
            {
                Xamarin.Forms.MessagingCenter.Unsubscribe<LoginFragment, String>(this, "smslogin");
                smsOtp(arg);
            });
        }

        public override void OnPause()
        {
            base.OnPause();
            mainActivity.UnregisterReceiver(_receiver);
            // Also unsubscribes here, because the handler unsubscribes itself only after a message
            // arrives.
            Xamarin.Forms.MessagingCenter.Unsubscribe<LoginFragment, String>(this, "smslogin");
        }

        public void smsOtp(string otp)
        {
            // An empty code is ignored; any other value replaces the OTP field text and starts the
            // login.
            if (otp != String.Empty)
            {
                this.otp.Text = otp;
                login();
            }
        }

        /// <summary>
        /// Follows the same flow as the button's LOGIN branch, with some differences. It does not
        /// check for a leading zero, and it returns silently when validation fails. It shows no
        /// toast when a failure has no message, and its no-network toast is long.
        /// </summary>
        async void login()
        {
            if (!string.IsNullOrEmpty(mobile.Text) && mobile.Text.Length == 10 && !string.IsNullOrEmpty(otp.Text))
            {
                if (MyAppUtils.MyAppUtilsInstance.NetworkAvailable)
                {
                    progressBarUtil.Instance.Show();
                    List<string> credentials = new List<string>();
                    credentials.Add(mobile.Text);
                    credentials.Add(this.otp.Text);
                    LoginModel userInfo = await NetworkUtils.NetworkUtilInstance.getLoginData(credentials);
                    if (userInfo != null && !string.IsNullOrEmpty(userInfo.userid))
                    {
                        LoginTable table = new LoginTable();
                        table.Email = userInfo.email;
                        table.Name = userInfo.name;
                        table.UserId = userInfo.userid;
                        table.Mobile = userInfo.mobile;
                        MyAppUtils.MyAppUtilsInstance.UserInfo = userInfo;
                        await PersistanceUtils.PersistanceUtilsInstance.insertUpdateLoginData(table);
                        mainActivity.goBack();
                        mainActivity.replaceFragment(HomeFragment.NewInstance());
                        Toast.MakeText(mainActivity, "Login Successfull!", ToastLength.Short).Show();
                    }
                    else
                    {
                        // On failure, the fragment resets to the OTP request step, just as a
                        // failed button login does.
                        this.otp.Visibility = Android.Views.ViewStates.Gone;
                        otp_message.Visibility = Android.Views.ViewStates.Gone;
                        resend_otp.Visibility = Android.Views.ViewStates.Gone;
                        login_text.Text = "GET OTP";
                        if (userInfo != null && userInfo.message != null)
                        {
                            Toast.MakeText(mainActivity, userInfo.message, ToastLength.Short).Show();

                        }

                    }

                    // Dismissed after both outcomes. The no-network path never shows the spinner,
                    // so nothing is dismissed there.
                    progressBarUtil.Instance.Dismiss();
                }
                else
                {
                    //case when no internet connection so just toast a message
                    Toast.MakeText(mainActivity, "Please check Internet Connection", ToastLength.Long).Show();
                }
            }
        }
    }
}
