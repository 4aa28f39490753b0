/*
 * Builds the root page: a tabbed page holding two film listing tabs for today and tomorrow plus a
 * news tab, wrapped in navigation.
 */
using Xamarin.Forms;

namespace TV_Films_NL
{
	public class App
	{
		public static Page GetMainPage ()
		{
			var tabbedPage = new TabbedPage { Title = "TV-Films NL" };
			tabbedPage.Children.Add (new FilmViewPage ("Vandaag"));
			tabbedPage.Children.Add (new FilmViewPage ("Morgen"));
			tabbedPage.Children.Add (new FilmNewsPage ());
			return new NavigationPage (tabbedPage);
		}
	}
}
