using Android.App;
using Android.OS;

namespace RestAssured.Droid
{
    [Activity(Label = "RestAssured", MainLauncher = true)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);
            progressBarUtil.Instance.CreateLoader(this);
            FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, HomeFragment.NewInstance()).Commit();
        }

        public void replaceFragment(Fragment fragment)
        {
            FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame, fragment).AddToBackStack(null).Commit();
        }

        public void goBack()
        {
            FragmentManager.PopBackStack();
        }

        protected override void OnDestroy()
        {
            progressBarUtil.Instance.DestroyLoader();
            base.OnDestroy();
        }
    }
}
