using SQLite;

namespace RestAssured.Droid
{
    public class LoginTable
    {
        [PrimaryKey]
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
    }
}
