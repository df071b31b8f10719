/*
 * Declares a callback through which a VerifyActionFragment is registered as the selected fragment.
 */
namespace RestAssured.Droid
{
    public interface BackHandlerInterface
    {
        void setSelectedFragment(VerifyActionFragment verifyActionFragment);
    }
}
