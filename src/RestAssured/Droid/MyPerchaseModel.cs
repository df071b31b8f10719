using System.Collections.Generic;

namespace RestAssured.Droid
{
    public class MyPerchaseModel
    {
        public List<Detail> details { get; set; }
    }
}
