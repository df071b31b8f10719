namespace RestAssured.Droid
{
    public class Detail
    {
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string Image { get; set; }
        public string ColumnName { get; set; }
        public string Value { get; set; }
        public int Rating { get; set; }
        public string Review { get; set; }
    }
}
