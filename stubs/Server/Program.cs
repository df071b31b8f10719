// Stand-in for the app's backend: users, OTPs, purchases and ratings kept in memory, seeded from data.json.
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;

public record User(string userid, string name, string email, string mobile)
{
    public List<Purchase> details { get; init; } = new List<Purchase>();
}

public record Purchase(string ProductID, string ProductName, string Image, string ColumnName, string Value)
{
    public int Rating { get; set; }
    public string Review { get; set; }
}

public static class Backend
{
    /// <summary>Every SMS the server would have sent, for the tests to read.</summary>
    public static List<string> Sms { get; } = new List<string>();

    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        string folder = AppContext.BaseDirectory;
        var users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(Path.Combine(folder, "data.json")));
        var otps = new Dictionary<string, string>();
        User find(string mobile) => users.FirstOrDefault(u => u.mobile == mobile);
        IResult message(string text) => Results.Json(new { message = text });
        RouteGroupBuilder api = app.MapGroup("/").DisableAntiforgery();

        api.MapPost("otp", ([FromForm] string mobile) =>
        {
            if (find(mobile) == null)
            {
                return message("This mobile number is not registered.");
            }
            string otp = Random.Shared.Next(1000, 10000).ToString();
            otps[mobile] = otp;
            // No SMS is sent here. The text is only added to Sms and printed, and the tests read
            // it back through LastOtp.
            Sms.Add("Your OTP is " + otp);
            Console.WriteLine($"SMS to {mobile}: Your OTP is {otp}");
            return Results.Json(new { });
        });
        api.MapPost("login", ([FromForm] string mobile, [FromForm] string otp) =>
        {
            if (otp == null || otps.GetValueOrDefault(mobile) != otp)
            {
                return message("The OTP is not correct.");
            }
            otps.Remove(mobile);
            return Results.Json(find(mobile));
        });
        api.MapPost("signup", ([FromForm] string name, [FromForm] string email, [FromForm] string mobile) =>
        {
            if (find(mobile) != null)
            {
                return message("This mobile number is already registered.");
            }
            var user = new User((users.Count + 1).ToString(), name, email, mobile);
            users.Add(user);
            return Results.Json(user);
        });
        api.MapPost("mypurchase", (HttpRequest request, [FromForm] string userid) =>
        {
            User user = users.FirstOrDefault(u => u.userid == userid);
            string images = $"{request.Scheme}://{request.Host}/";
            return user == null ? message("Unknown user.") : Results.Json(new { details = user.details.Select(p => p with { Image = images + p.Image }) });
        });
        api.MapPost("rating", ([FromForm] string userid, [FromForm] string productid, [FromForm] string rating, [FromForm] string review) =>
        {
            Purchase purchase = users.FirstOrDefault(u => u.userid == userid)?.details.FirstOrDefault(p => p.ProductID == productid);
            if (purchase == null)
            {
                return message("Unknown purchase.");
            }
            if (!int.TryParse(rating, out int stars) || stars < 1 || stars > 5)
            {
                return message("Give a rating from 1 to 5.");
            }
            purchase.Rating = stars;
            purchase.Review = review;
            return Results.Json(new { });
        });
        app.MapGet("blank.png", () => Results.File(Path.Combine(folder, "blank.png"), "image/png"));
        return app;
    }
}
