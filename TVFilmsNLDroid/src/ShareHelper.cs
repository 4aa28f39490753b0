/*
 * Shares a film or film-news item on Android by building a plain-text send intent and opening the
 * system chooser. The Dependency attribute registers the class with Xamarin.Forms so shared code
 * can call it through IShareLinkTask.
 */
using System;
using Xamarin.Forms;
using Android.Content;

[assembly: Dependency(typeof(TV_Films_NL.Droid.ShareHelper))]

namespace TV_Films_NL.Droid
{
    public class ShareHelper : Java.Lang.Object, IShareLinkTask
    {
        public ShareHelper()
        {
        }

        public void ShareLink(Film film)
        {
            // native implementation
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            // The body combines the OpTv value and the full link on two lines; the title goes into
            // the subject extra.
            intent.PutExtra(Android.Content.Intent.ExtraText, string.Format("Ik ga deze film {0} kijken.\n{1}", film.OpTv, film.FilmTotaalLink));
            intent.PutExtra(Android.Content.Intent.ExtraSubject, film.FilmTitel);
            // CreateChooser makes Android show the app picker.
            Forms.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, "Deel film"));
        }

        public void ShareLink(FilmNieuws filmNieuws)
        {
            // native implementation
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            // Unlike films, news sends only the link as its body.
            intent.PutExtra(Android.Content.Intent.ExtraText, filmNieuws.Link);
            intent.PutExtra(Android.Content.Intent.ExtraSubject, filmNieuws.Titel);
            Forms.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, "Deel filmnieuws"));
        }
    }
    
}
