/*
 * Declares a single callback, smsOtp, which is handed an otp string.
 */
using System;
using Android.Content;

namespace RestAssured.Droid
{
    public interface ISMSReciever
    {
        void smsOtp(String otp);
    }
}
