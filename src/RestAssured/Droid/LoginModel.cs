namespace RestAssured.Droid
{
    public class LoginModel
    {
        public string userid { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string mobile { get; set; }
        public string message { get; set; }
    }
}
