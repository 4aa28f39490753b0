/*
 * Starts the app: initialises Xamarin.Forms with this activity first, then shows the page that
 * App.GetMainPage returns.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace TV_Films_NL.Droid
{
    [Activity(Label = "TV-Films NL", MainLauncher = true)]
    public class MainActivity : AndroidActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);

            SetPage(App.GetMainPage());
        }
    }
}
