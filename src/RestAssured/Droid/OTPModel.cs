namespace RestAssured.Droid
{
    public class OTPModel
    {
        public string otp { get; set; }
        public string message { get; set; }
    }
}
