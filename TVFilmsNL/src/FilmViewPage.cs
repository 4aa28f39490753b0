/*
 * Lists the films of one day in a ListView and opens a film's details when its row is tapped. The
 * constructor picks the day from the title and binds the list to that day's collection in
 * FilmOverzicht. Each time the page appears while _noData is still set, LoadFilms fills that
 * collection. LoadFilms sets IsBusy while it waits and clears _noData only after a load succeeds.
 * A failed load shows an alert after the busy indicator is turned off.
 */
using Xamarin.Forms;

namespace TV_Films_NL
{
	/// <summary>
	/// Page listing the films of one day ("Vandaag" or "Morgen"); loads once on first appearance and again after a failed load.
	/// </summary>
	class FilmViewPage : ContentPage
	{
		private readonly ListView _mainListView;
		private readonly FilmOverzicht _filmOverzicht = new FilmOverzicht();
		private readonly bool _morgen;
		bool _noData = true;

		public FilmViewPage(string dag)
		{
			//Titel
			Title = dag;
			// The comparison is exact and case-sensitive, so any title other than "Morgen" shows
			// today's list.
			_morgen = dag == "Morgen";

			//Listview
			_mainListView = new ListView
			{
				RowHeight = 80,
				HasUnevenRows = false,
				ItemTemplate = CreateFilmDataTemplate(),
				ItemsSource = _morgen ? _filmOverzicht.OverzichtMorgen : _filmOverzicht.OverzichtVandaag
			};
			Content = _mainListView;
			_mainListView.ItemTapped += MainListViewOnItemTapped;
			_mainListView.ItemSelected += MainListViewOnItemSelected;
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			// FilmOverzicht only adds, so the films are loaded again only after a failed load.
			if (_noData == true)
			{
				await LoadFilms();
			}
		}

		private void MainListViewOnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection at once keeps the row from staying highlighted, so the same
			// row can be tapped again later.
			_mainListView.SelectedItem = null;
		}

		private void MainListViewOnItemTapped(object sender, ItemTappedEventArgs e)
		{
			// PushAsync needs this page to sit inside a NavigationPage.
			Navigation.PushAsync(new FilmDetailPage((Film)e.Item));
		}

		private async System.Threading.Tasks.Task LoadFilms()
		{
			//Busy indicator
			this.IsBusy = true;

			//Foutcheck
			bool fout = false;

			try
			{
				if (_morgen)
					await _filmOverzicht.LoadMovieDataForTomorrow();
				else
					await _filmOverzicht.LoadMovieDataForToday();

				// This runs only when the awaited load did not throw. After a failure _noData
				// stays true, so the next OnAppearing tries again.
				_noData = false;
			}
			catch (System.Exception)
			{
				// Every exception type ends up here, and the user sees the same alert whatever
				// went wrong.
				fout = true;
			}
			//Busy indicator
			this.IsBusy = false;

			// The alert comes after IsBusy is cleared, so no busy indicator shows while it waits
			// for OK.
			if (fout)
			{
				await DisplayAlert("Fout bij ophalen gegevens", "Er is een fout opgetreden bij het ophalen van de films. Probeer a.u.b. opnieuw.", "OK");
			}
		}

		private static DataTemplate CreateFilmDataTemplate()
		{
			// The template builds a fresh cell for each row, and its bindings resolve against that
			// row's item. Cover, FilmTitel, StarttijdText, EindtijdText, Zender, Progress and
			// ProgressNu must exist on Film.
			return new DataTemplate(() =>
				{
					//Cover
					var cover = new Image { WidthRequest = 50, Aspect = Aspect.AspectFit };
					cover.SetBinding(Image.SourceProperty, "Cover");

					//Titel
					var titelLabel = new Label { Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold) };
					titelLabel.SetBinding(Label.TextProperty, "FilmTitel");

					//Tijden en zender
					var starttijdLabel = new Label();
					starttijdLabel.SetBinding(Label.TextProperty, "StarttijdText");
					var eindtijdLabel = new Label();
					eindtijdLabel.SetBinding(Label.TextProperty, "EindtijdText");
					var zenderLabel = new Label();
					zenderLabel.SetBinding(Label.TextProperty, "Zender");

					//Voortgang
					var progressBar = new ProgressBar();
					progressBar.SetBinding(ProgressBar.ProgressProperty, "Progress");
					// ProgressNu supplies the bar's colour, not a number.
					progressBar.SetBinding(ProgressBar.ProgressColorProperty, "ProgressNu");

					var grid = new Grid
					{
						ColumnDefinitions =
						{
							new ColumnDefinition { Width = GridLength.Auto },
							new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
						}
					};
					grid.Children.Add(cover, 0, 0);
					grid.Children.Add(new StackLayout
						{
							Children =
							{
								titelLabel,
								new StackLayout { Orientation = StackOrientation.Horizontal, Children = { starttijdLabel, eindtijdLabel, zenderLabel } },
								progressBar
							}
						}, 1, 0);

					// The cell height matches the ListView's RowHeight of 80, as HasUnevenRows is
					// off.
					return new ViewCell { View = grid, Height = 80 };
				});
		}
	}
}
