using System.Text.RegularExpressions;
using Android.Content;
using Android.Provider;
using Android.Telephony;

namespace RestAssured.Droid
{
    /// <summary>
    /// Reads the OTP from an incoming SMS and hands it to the login screen through "smslogin".
    /// </summary>
    public class BroadcastReceiver1 : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            foreach (SmsMessage message in Telephony.Sms.Intents.GetMessagesFromIntent(intent))
            {
                // The OTP is the first group of 4 to 6 digits in the text.
                Match otp = Regex.Match(message.MessageBody, @"\b\d{4,6}\b");
                if (otp.Success)
                {
                    Xamarin.Forms.MessagingCenter.Send(LoginFragment.NewInstance(), "smslogin", otp.Value);
                    return;
                }
            }
        }
    }
}
