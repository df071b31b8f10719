using Android.App;

namespace RestAssured.Droid
{
    public class VerifyActionFragment : Fragment
    {
    }
}
