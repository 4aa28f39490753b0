/*
 * Builds a read-only detail screen for one film and gives it toolbar actions that open external
 * pages or share the film. The constructor lays out nested grids whose labels and images are bound
 * by property name to the film passed in, so the values come from that one object through the
 * binding context set on the main grid. The film is also kept in a field so the toolbar handlers,
 * wired up by SetToolbarItems during construction, can read its ids and links when tapped. The
 * scrolling details sit above a bottom row that holds a MyBanner view.
 */
using System;
using Xamarin.Forms;
using System.Diagnostics.Contracts;

namespace TV_Films_NL
{
	class FilmDetailPage : ContentPage
	{
		/// <summary>
		/// The film this page shows. The toolbar handlers read it after construction, because event
		/// handlers don't receive the binding context.
		/// </summary>
		private readonly Film _selectedFilm;

		public FilmDetailPage(Film film)
		{
			// The title is assigned as a plain value rather than bound, so it is set once from
			// FilmTitel.
			Title = film.FilmTitel;
			_selectedFilm = film;

			var scrollView = new ScrollView();
			var grid = new Grid();
			// Fill with expansion lets the scroll view take all the height its parent row gives
			// it, so content taller than that row scrolls.
			scrollView.VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true);
			scrollView.Content = grid;
			// Toolbar items are added during construction, so they are in place when the page is
			// first shown.
			SetToolbarItems();

			// Every SetBinding below uses a path relative to the film, and child views inherit
			// this binding context. A path that doesn't match a Film property leaves its view
			// empty rather than raising an error.
			grid.BindingContext = film;
			grid.Padding = new Thickness(5, 0, 5, 5);
			// Column 0 is a fixed 65 units wide for captions such as Regisseur or Jaar. Column 1
			// is star-sized and takes all remaining width for the values, so long values wrap
			// there.
			grid.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition{Width = 65},
				new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)},
			};
			// Auto rows size to their tallest child, so a long Synopsis makes only its own row
			// taller, and the scroll view absorbs the total height. Rows are addressed by index in
			// the Children.Add calls below, so inserting a field means renumbering every later
			// row.
			grid.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
				new RowDefinition {Height = GridLength.Auto},
			};
			var filmTitel = new Label
			{
				Font = Font.SystemFontOfSize(NamedSize.Large, FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.Center
			};
			filmTitel.SetBinding(Label.TextProperty, "FilmTitel");
			// This badge sits next to the title. Its text is fixed and only its visibility is
			// bound. Color takes components on a 0 to 1 scale and clamps them, so (255, 0, 0, 0.4)
			// yields full red at 40 percent opacity behind the white text.
			var filmtipLabel = new Label
			{
				Text = " Filmtip! ",
				TextColor = Color.White,
				Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = new Color(255, 0, 0, 0.4)
			};
			// IsVisible expects a bool, so Filmtip must be a boolean property for the badge to
			// hide on other films.
			filmtipLabel.SetBinding(Label.IsVisibleProperty, "Filmtip");

			// A star column for the title and an Auto column for the badge keep the badge sized to
			// its text beside the title.
			var titleGrid = new Grid{ ColumnDefinitions = new ColumnDefinitionCollection {
				new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
				new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
			}, HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true) };
			// The title goes in column 0 and the badge in column 1 of the grid's single implicit
			// row.
			titleGrid.Children.Add(filmTitel,0,0);
			titleGrid.Children.Add(filmtipLabel,1,0);
			var tagline = new Label { Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Italic), TextColor = Color.Accent, HorizontalOptions = LayoutOptions.Center };
			tagline.SetBinding (Label.TextProperty, "Tagline");
			grid.Children.Add (titleGrid, 0, 0);
			grid.Children.Add (tagline, 0, 1);
			// The title and tagline span both columns so they centre across the full width instead
			// of inside the 65-unit caption column.
			Grid.SetColumnSpan (titleGrid, 2);
			Grid.SetColumnSpan (tagline, 2);

			// Rows 2 to 9 follow one pattern: an unbound bold caption in column 0 and a bound
			// value label in column 1 at the same row index. Captions are top-aligned so they line
			// up with the first line of a multi-line value.
			grid.Children.Add(new Label { Text = "Op TV", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) },
				0, 2);
			var opTvLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true) };
			opTvLabel.SetBinding(Label.TextProperty, "OpTv");
			grid.Children.Add(opTvLabel, 1, 2);
			grid.Children.Add(new Label { Text = "Synopsis", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 3);
			var synopsisLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true)};
			synopsisLabel.SetBinding(Label.TextProperty, "Synopsis");
			grid.Children.Add(synopsisLabel, 1, 3);
			grid.Children.Add(new Label { Text = "Regisseur", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 4);
			var regisseurLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true)};
			regisseurLabel.SetBinding(Label.TextProperty, "Regisseur");
			grid.Children.Add(regisseurLabel, 1, 4);
			grid.Children.Add(new Label { Text = "Jaar", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 5);
			var jaarLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true) };
			jaarLabel.SetBinding(Label.TextProperty, "Jaar");
			grid.Children.Add(jaarLabel, 1, 5);
			grid.Children.Add(new Label { Text = "Duur", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 6);
			var duurLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true)};
			// This binds to FilmduurText rather than a raw duration, so any formatting of the
			// length happens on the film object.
			duurLabel.SetBinding(Label.TextProperty, "FilmduurText");
			grid.Children.Add(duurLabel, 1, 6);
			grid.Children.Add(new Label { Text = "Genre", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 7);
			var genreLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true) };
			genreLabel.SetBinding(Label.TextProperty, "Genre");
			grid.Children.Add(genreLabel, 1, 7);
			grid.Children.Add(new Label { Text = "Cast", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 8);
			var castLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true) };
			castLabel.SetBinding(Label.TextProperty, "Cast");
			grid.Children.Add(castLabel, 1, 8);
			grid.Children.Add(new Label { Text = "Land", HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true), Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold), VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false) }, 0, 9);
			var landLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true) };
			landLabel.SetBinding(Label.TextProperty, "Land");
			grid.Children.Add(landLabel, 1, 9);
			// The logo has a fixed 123-unit width with AspectFit, so its height follows its
			// proportions. The second logo uses the same width, which keeps the two blocks
			// aligned.
			var imdbImage = new Image { Source = ImageSource.FromFile("imdb_logo.png"), WidthRequest = 123, Aspect = Aspect.AspectFit, HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true) };
		    // The icon is End-aligned in column 0 and the rating Start-aligned in column 1. This
		    // places the two side by side where the two Auto columns meet.
		    var imdbIcon = new Image { HeightRequest = 24, WidthRequest = 24, Source = ImageSource.FromFile("Rating.png"),HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false) };
		    var imdbRating = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false) ,VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false)};
			imdbRating.SetBinding(Label.TextProperty, "ImdbRating");
			var imdbStemmenLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false) };
			// The vote text goes in row 1 of imdbElements and spans both columns, which centres it
			// under the icon-and-rating pair.
			imdbStemmenLabel.SetBinding (Label.TextProperty, "ImdbStemmenText");

		    var imdbElements = new Grid
		    {
		        ColumnDefinitions = new ColumnDefinitionCollection
		        {
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}
		        },
		        RowDefinitions = new RowDefinitionCollection
		        {
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
		        },
		        HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
		        VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true)
		    };
            imdbElements.Children.Add(imdbIcon, 0,0);
		    imdbElements.Children.Add(imdbRating, 1,0);
		    imdbElements.Children.Add(imdbStemmenLabel, 0,1);
            Grid.SetColumnSpan(imdbStemmenLabel,2); 

		    // An Auto column for the logo and a star column for the rating block let the rating
		    // block fill whatever width the logo leaves.
		    var imdbBox = new Grid
		    {
		        ColumnDefinitions = new ColumnDefinitionCollection
		        {
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
		        },
		    };
            imdbBox.Children.Add(imdbImage,0,0);
            imdbBox.Children.Add(imdbElements,1,0);
		    // This block repeats the structure of the IMDb block but binds to FtRating and
		    // FtStemmenText. A change to one layout is not mirrored in the other.
		    var ftImage = new Image {Source = ImageSource.FromFile("ft_logo.jpg"), WidthRequest = 123, HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, true), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, true) };
			var ftIcon = new Image { HeightRequest = 24, WidthRequest = 24, Source = ImageSource.FromFile("Rating.png"), HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false) };
			var ftRating = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false) };
			ftRating.SetBinding(Label.TextProperty, "FtRating");
			var ftStemmenLabel = new Label { HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false), VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false) };
			ftStemmenLabel.SetBinding(Label.TextProperty, "FtStemmenText");

		    var ftElements = new Grid
		    {
                ColumnDefinitions = new ColumnDefinitionCollection
		        {
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
		            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)}
		        },
		        RowDefinitions = new RowDefinitionCollection
		        {
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
		            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
		        },
		        HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true)
		    };
            ftElements.Children.Add(ftIcon, 0, 0);
            ftElements.Children.Add(ftRating, 1, 0);
            ftElements.Children.Add(ftStemmenLabel, 0, 1);
            Grid.SetColumnSpan(ftStemmenLabel, 2);

		    var ftInfo = new Grid
		    {
				ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition{Width = new GridLength(1,GridUnitType.Auto)},
						new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}
					}
			};
		    ftInfo.Children.Add(ftImage, 0, 0);
		    ftInfo.Children.Add(ftElements, 1, 0);
		  
			// AspectFit scales the bound cover to fit its cell without cropping.
			var cover = new Image { Aspect = Aspect.AspectFit };
			cover.SetBinding (Image.SourceProperty, "Cover");
			// Two equal star rows stack the IMDb block above the FtRating block in column 0. The
			// cover spans both rows in column 1 and takes the remaining width.
			var imdbFtView = new Grid {
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
				},
				RowDefinitions = new RowDefinitionCollection {
					new RowDefinition {Height = new GridLength(1,GridUnitType.Star)},
					new RowDefinition {Height = new GridLength(1,GridUnitType.Star)}
				},
				HorizontalOptions = new LayoutOptions (LayoutAlignment.Fill, true),
		    };
            imdbFtView.Children.Add(imdbBox,0,0);
            imdbFtView.Children.Add(ftInfo, 0, 1);
            imdbFtView.Children.Add(cover, 1, 0);
			Grid.SetRowSpan (cover, 2);
			// The cover is centred within its two spanned rows, so a cover shorter than the
			// stacked blocks sits midway beside them.
			cover.VerticalOptions = new LayoutOptions (LayoutAlignment.Center, true);
		    // This block goes in row 10 of the main grid. Spanning both columns keeps it from
		    // being squeezed into the 65-unit caption column.
		    grid.Children.Add(imdbFtView, 0, 10);


			Grid.SetColumnSpan (imdbFtView, 2);

			// Star row 0 holds the scroll view and Auto row 1 holds the MyBanner view. The bottom
			// row keeps its own height and stays in place while only the details above it scroll.
			var layoutgrid = new Grid {

				RowDefinitions = new RowDefinitionCollection {
					new RowDefinition {Height = new GridLength(1,GridUnitType.Star)},
					new RowDefinition {Height =  new GridLength(1,GridUnitType.Auto) }
				},

				HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
				VerticalOptions = new LayoutOptions (LayoutAlignment.Fill, true)
			};

			layoutgrid.Children.Add (scrollView, 0, 0);
			layoutgrid.Children.Add (new MyBanner(), 0, 1);
			// The outer grid becomes the page content, not the scroll view, which keeps the bottom
			// row outside the scrolling area.
			Content = layoutgrid;
		}

		/// <summary>
		/// Creates three toolbar items and wires each Activated event to a handler that reads
		/// _selectedFilm.
		/// </summary>
		private void SetToolbarItems()
		{
			// Secondary items are placed in the platform's secondary toolbar area. Priority orders
			// them, so 0 comes before 1.
			var imdbToolbarItem = new ToolbarItem
			{
				Name = "IMDb.com",
				Order = ToolbarItemOrder.Secondary,
				Priority = 0
			};
			imdbToolbarItem.Activated += ImdbToolbarItemOnActivated;
			var ftToolbarItem = new ToolbarItem
			{
				Name = "FilmTotaal.nl",
				Order = ToolbarItemOrder.Secondary,
				Priority = 1,
			};
			ftToolbarItem.Activated += FtToolbarItemOnActivated;
			// The share item has an icon but no Name and is marked Primary, so it appears directly
			// on the toolbar.
			var shareToolbarItem = new ToolbarItem
			{
				Icon = "ic_action_share.png",
				Order = ToolbarItemOrder.Primary,
				Priority = 2,
			};
			shareToolbarItem.Activated += ShareToolbarItemOnActivated;
			ToolbarItems.Add(imdbToolbarItem);
			ToolbarItems.Add(ftToolbarItem);
			ToolbarItems.Add(shareToolbarItem);
		}

		/// <summary>
		/// DependencyService resolves the platform implementation of IShareLinkTask at tap time.
		/// Each platform project must register one, because Get returns null when none is
		/// registered and the call would then fail.
		/// </summary>
		private void ShareToolbarItemOnActivated(object sender, EventArgs eventArgs)
		{
			DependencyService.Get<IShareLinkTask>().ShareLink(_selectedFilm);
		}

		/// <summary>
		/// FilmTotaalLink must hold an absolute URI, because the Uri constructor throws on null or
		/// malformed text before anything is opened.
		/// </summary>
		private void FtToolbarItemOnActivated(object sender, EventArgs eventArgs)
		{
			Device.OpenUri(new Uri(_selectedFilm.FilmTotaalLink));
		}

		private void ImdbToolbarItemOnActivated(object sender, EventArgs eventArgs)
		{
			// ImdbId is appended after the tt prefix, so an id of 1234567 opens the path
			// /title/tt1234567/. The id must not already include the prefix.
			Device.OpenUri(new Uri(string.Format("http://www.imdb.com/title/tt{0}/", _selectedFilm.ImdbId)));
		}
	}
}
