/*
 * Shows one news item's title, publication date and text, and shares the item from a toolbar
 * button. The labels bind to properties of the item through the BindingContext set on the
 * ScrollView.
 */
using System;
using Xamarin.Forms;

namespace TV_Films_NL
{
	/// <summary>
	/// Detail page for one FilmNieuws item, with a share item on the toolbar.
	/// </summary>
	class NewsDetailPage : ContentPage
	{
		private readonly FilmNieuws _filmNieuws;

		public NewsDetailPage(FilmNieuws filmNieuws)
		{
			Title = filmNieuws.Titel;
			_filmNieuws = filmNieuws;

			var titelLabel = new Label { Font = Font.SystemFontOfSize(NamedSize.Large, FontAttributes.Bold) };
			titelLabel.SetBinding(Label.TextProperty, "Titel");
			var publicatieDatumLabel = new Label { Font = Font.SystemFontOfSize(NamedSize.Small, FontAttributes.Italic) };
			publicatieDatumLabel.SetBinding(Label.TextProperty, "PublicatieDatumString");
			var nieuwsLabel = new Label();
			nieuwsLabel.SetBinding(Label.TextProperty, "Nieuws");

			// The labels inherit this BindingContext, so their bindings to Titel,
			// PublicatieDatumString and Nieuws read from filmNieuws.
			Content = new ScrollView
			{
				BindingContext = filmNieuws,
				Content = new StackLayout { Padding = new Thickness(5), Children = { titelLabel, publicatieDatumLabel, nieuwsLabel } }
			};

			var shareToolbarItem = new ToolbarItem { Icon = "ic_action_share.png" };
			shareToolbarItem.Activated += ShareToolbarItemOnActivated;
			ToolbarItems.Add(shareToolbarItem);
		}

		private void ShareToolbarItemOnActivated(object sender, EventArgs eventArgs)
		{
			// This needs an IShareLinkTask implementation registered for the running platform.
			DependencyService.Get<IShareLinkTask>().ShareLink(_filmNieuws);
		}
	}
}
