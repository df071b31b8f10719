/*
 * xUnit tests that drive the app through the launcher's Host with typed commands and check the
 * printed screen and Toast.Shown against a Backend built per test on a loopback port. Each test
 * instance starts its own server, points the shared NetworkUtils BaseUrl at it and creates a Host,
 * and Dispose turns the network back on, quits the activity and stops the server. OTPs are read
 * from Backend.Sms, which the server's otp route fills. The tests run one at a time because they
 * share static state: the NetworkUtils and MyAppUtils singletons, Backend.Sms, Toast.Shown and one
 * SQLite file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Widget;
using Microsoft.AspNetCore.Builder;
using RestAssured.Droid;
using SQLite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RestAssured.Tests
{
    /// <summary>
    /// Each test starts the app as Android would, through the launcher's host, against a fresh
    /// server stand-in on this machine.
    /// </summary>
    public class AppTests : IDisposable
    {
        /// <summary>
        /// The tests expect this number in data.json as user "1", with Blue Shirt and Running Shoes
        /// as its purchases.
        /// </summary>
        const string Mobile = "9876543210";
        static readonly string NL = Environment.NewLine;
        /// <summary>
        /// Port 0 lets the system pick a free port. Each test builds a new server, and Build reads
        /// data.json again, so users, OTPs and ratings start from the seed every time.
        /// </summary>
        readonly WebApplication server = Backend.Build(new[] { "--urls", "http://127.0.0.1:0" });
        Host host;

        static readonly string database = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RestAssured.db3");

        static AppTests()
        {
            // The file is deleted once per run, not per test, so LoginTable rows from earlier
            // tests stay. That is why the one-row check must hold after several logins.
            File.Delete(database);
        }

        public AppTests()
        {
            // server.Urls only holds the real port once StartAsync has finished.
            server.StartAsync().Wait();
            NetworkUtils.NetworkUtilInstance.BaseUrl = server.Urls.First() + "/";
            Start();
        }

        public void Dispose()
        {
            // A test may end with the network off.
            host.Do("network on");
            host.Do("quit");
            server.StopAsync().Wait();
        }

        void Start()
        {
            // These singletons outlive a Host, so they are cleared before each new one.
            MyAppUtils.MyAppUtilsInstance.UserInfo = null;
            MyAppUtils.MyAppUtilsInstance.MyPerchase = null;
            host = new Host();
        }

        /// <summary>
        /// Takes the last word of the newest SMS. "Your OTP is 4821" gives "4821". There must
        /// already be a server SMS.
        /// </summary>
        static string LastOtp => Backend.Sms.Last().Split(' ').Last();

        string AskOtp(string mobile)
        {
            host.Do("tap login");
            host.Do("type mobile " + mobile);
            return host.Do("tap GET OTP");
        }

        string LogIn(string mobile)
        {
            AskOtp(mobile);
            host.Do("type otp " + LastOtp);
            return host.Do("tap LOGIN");
        }

        [Fact]
        public void HomeLoginLinkOpensLoginAndBackReturns()
        {
            // The screen dump prints each view as "id: text".
            Assert.Contains("login: Login", host.Screen());
            string login = host.Do("tap login");
            Assert.Contains("login_text: GET OTP", login);
            Assert.DoesNotContain("otp:", login);
            Assert.Contains("login: Login", host.Do("tap back_button"));
        }

        [Fact]
        public void OtpLoginListsPurchasesAndKeepsOneRowPerUser()
        {
            string asked = AskOtp(Mobile);
            Assert.Contains("otp: ", asked);
            Assert.Contains("login_text: LOGIN", asked);
            host.Do("type otp " + LastOtp);
            string home = host.Do("tap LOGIN");
            Assert.Contains("purchase_list" + NL + "Blue Shirt" + NL + "Running Shoes", home);
            Assert.DoesNotContain("login: Login", home);
            Assert.Equal("Login Successfull!", Toast.Shown.Last());

            // This starts a second Host with the cleared session and logs the same number in
            // again.
            Start();
            LogIn(Mobile);
            using (var db = new SQLiteConnection(database))
            {
                Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from LoginTable where UserId = ? and Mobile = ?", "1", Mobile));
            }
        }

        [Fact]
        public void GetOtpAndLoginCheckTheirRules()
        {
            host.Do("tap login");
            // The first two numbers get the app's own field message. The third is refused by the
            // server, whose message the toast shows word for word.
            foreach (var (mobile, toast) in new[] { ("987654321", "Please check all the fields"), ("0987654321", "Please check all the fields"), ("9999999999", "This mobile number is not registered.") })
            {
                host.Do("type mobile " + mobile);
                Assert.Contains("login_text: GET OTP", host.Do("tap GET OTP"));
                Assert.Equal(toast, Toast.Shown.Last());
            }
            host.Do("type mobile " + Mobile);
            host.Do("network off");
            host.Do("tap GET OTP");
            Assert.Equal("Please check Internet Connection", Toast.Shown.Last());
            host.Do("network on");
            host.Do("tap GET OTP");
            // The otp route answers with an empty JSON object, so otp stays null. This call also
            // stores a fresh OTP and adds an SMS.
            Assert.Null(NetworkUtils.NetworkUtilInstance.getOTPData(Mobile).Result.otp);
            // Server OTPs come from Random.Next(1000, 10000), so they are 1000 to 9999 and never
            // "0000".
            host.Do("type otp 0000");
            Assert.Contains("login_text: GET OTP", host.Do("tap LOGIN"));
            Assert.Equal("The OTP is not correct.", Toast.Shown.Last());
        }

        [Fact]
        public void ResentOtpLogsIn()
        {
            AskOtp(Mobile);
            host.Do("tap resend_otp");
            host.Do("type otp " + LastOtp);
            Assert.Contains("Running Shoes", host.Do("tap LOGIN"));
        }

        [Fact]
        public void SmsFromTheServerLogsInByItself()
        {
            AskOtp(Mobile);
            // This text has no group of 4 to 6 digits, so BroadcastReceiver1 sends nothing and the
            // screen stays on LOGIN.
            Assert.Contains("login_text: LOGIN", host.Do("sms Your parcel is on its way"));
            host.Do("network off");
            // The OTP in this SMS is found, but the login call fails offline. The OTP stays
            // stored, because the server only removes it after a successful login.
            host.Do("sms " + Backend.Sms.Last());
            Assert.Equal("Please check Internet Connection", Toast.Shown.Last());
            host.Do("network on");
            // AskOtp starts with "tap login" from home, so the test goes back first. The new
            // request replaces the stored OTP, and the next SMS carries it.
            host.Do("tap back_button");
            AskOtp(Mobile);
            Assert.Contains("Running Shoes", host.Do("sms " + Backend.Sms.Last()));

            // A login screen that the system recreates, with no NewInstance call.
            typeof(LoginFragment).GetField("frag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Fragment changes go through the main looper, as Host.Do does.
            Looper.MainLooper.Run(() => host.Activity.replaceFragment(new LoginFragment()));
            host.Do("type mobile " + Mobile);
            Assert.Contains("login_text: LOGIN", host.Do("tap GET OTP"));
            Assert.Contains("Running Shoes", host.Do("sms " + Backend.Sms.Last()));
        }

        [Fact]
        public void UnratedPurchaseShowsItsRowsAndTakesARating()
        {
            LogIn(Mobile);
            string detail = host.Do("tap Blue Shirt");
            Assert.Contains("row: name | Blue Shirt" + NL + "row: Size | M" + NL + "row: Color | Blue", detail);
            Assert.Contains("rate_product: Rate Product", detail);
            Assert.Contains("write_review: " + NL + "frame_submit_review" + NL + "SUBMIT", detail);
            // The mypurchase route puts the request's scheme and host in front of each image name,
            // so this matches BaseUrl.
            Assert.Contains("item_image_perchase: " + NetworkUtils.NetworkUtilInstance.BaseUrl + "blank.png", detail);

            host.Do("tap SUBMIT");
            Assert.Equal("Please give rating.", Toast.Shown.Last());
            // With this stub the x value 4 gives four stars, as the later "4/5 stars" check shows.
            host.Do("touch rate_bar 4");
            host.Do("type write_review Fits well");
            host.Do("network off");
            host.Do("tap SUBMIT");
            Assert.Equal("Please check Internet Connection", Toast.Shown.Last());
            host.Do("network on");
            Assert.Contains("Running Shoes", host.Do("tap SUBMIT"));
            Assert.Equal("Thank You for Rating this product.", Toast.Shown.Last());
            // details[0] is Blue Shirt here, so this reads the stored rating back from the server.
            Assert.Equal(4, NetworkUtils.NetworkUtilInstance.myPerchase("1").Result.details[0].Rating);

            string reopened = host.Do("tap Blue Shirt");
            Assert.Contains("rate_product: Your Rating", reopened);
            Assert.Contains("rate_bar: 4/5 stars", reopened);
            Assert.Contains("review: Fits well", reopened);
        }

        [Fact]
        public void RatedPurchaseShowsItsReviewAndKeepsItsStars()
        {
            LogIn(Mobile);
            string detail = host.Do("tap Running Shoes");
            Assert.Contains("rate_product: Your Rating", detail);
            Assert.Contains("review: Comfortable" + NL + "True to size", detail);
            Assert.DoesNotContain("SUBMIT", detail);
            // A purchase that already has a rating keeps its 3 stars when touched.
            Assert.Contains("rate_bar: 3/5 stars", host.Do("touch rate_bar 1"));
        }

        [Fact]
        public void SignUpLetsANewMobileLogIn()
        {
            host.Do("tap login");
            host.Do("tap signup");
            host.Do("type name Ravi");
            host.Do("type email ravi@example.com");
            host.Do("type mobile " + Mobile);
            host.Do("tap SIGN UP");
            // Mobile is already seeded, so the signup route refuses it.
            Assert.Equal("This mobile number is already registered.", Toast.Shown.Last());

            host.Do("type mobile 9123456780");
            Assert.Contains("login_text: GET OTP", host.Do("tap SIGN UP"));
            host.Do("type mobile 9123456780");
            host.Do("tap GET OTP");
            host.Do("type otp " + LastOtp);
            host.Do("tap LOGIN");
            // The name comes from the login reply for the user that signup created.
            Assert.Equal("Ravi", MyAppUtils.MyAppUtilsInstance.UserInfo.name);
        }
    }
}
