using Xamarin.Forms;

namespace TV_Films_NL
{
	public class App
	{
		public static Page GetMainPage ()
		{
			var tabbedPage = new TabbedPage { Title = "TV-Films NL" };
			// Tabs appear in insertion order: today, tomorrow, then news.
			tabbedPage.Children.Add (new FilmViewPage ("Vandaag"));
			tabbedPage.Children.Add (new FilmViewPage ("Morgen"));
			var filmNews = new FilmNewsPage ();
			tabbedPage.Children.Add (filmNews);
			// Wrapping the tabs in a NavigationPage gives them a navigation bar and lets pages
			// push further pages.
			var navigation = new NavigationPage (tabbedPage);
			return navigation;
		}
	}
}
