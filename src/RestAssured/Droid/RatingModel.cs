namespace RestAssured.Droid
{
    public class RatingModel
    {
        public string message { get; set; }
    }
}
