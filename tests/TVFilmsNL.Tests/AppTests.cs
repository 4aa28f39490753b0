/*
 * Drives the whole app the way a user would. It runs the app as a separate process through Droid
 * and types commands such as tab N, tap N, menu N and back. It then checks the screens the app
 * prints. Droid.Run sends every command, closes input and returns all the output. Interactive
 * tests use ReadUntil to wait for an alert while the server reads an empty data folder, and type
 * more only after the data is back. The expected texts follow films.xml and nieuws.xml in the
 * server's data folder.
 */
using Xunit;

namespace TV_Films_NL.Tests
{
	/// <summary>
	/// The jobs, each through MainActivity on the stand-in device with the FilmServer stand-in.
	/// </summary>
	public class AppTests
	{
		/// <summary>
		/// Films appear in start order. Casablanca at 01:30 comes after The Matrix at 22:45 because
		/// the server places starts before 06:00 in the night after the requested day.
		/// </summary>
		const string VandaagScreen = "[1 Vandaag]  2 Morgen  3 Nieuws\n1. Jaws | 14:05 | 16:15 | Net5\n2. Amélie | 20:30 | 22:35 | NPO 3\n3. The Matrix | 22:45 | 01:10 | RTL 7\n4. Casablanca | 01:30 | 03:15 | NPO 2\n";
		const string FilmsAlert = "alert: Fout bij ophalen gegevens / Er is een fout opgetreden bij het ophalen van de films. Probeer a.u.b. opnieuw.";
		const string NieuwsAlert = "alert: Fout bij ophalen gegevens / Er is een fout opgetreden bij het ophalen van het filmnieuws. Probeer a.u.b. opnieuw.";

		/// <summary>
		/// xUnit creates a new instance for each test, but Server.Start only starts the listener
		/// the first time.
		/// </summary>
		public AppTests()
		{
			Server.Start();
		}

		[Fact]
		public void StartShowsTheThreeTabs()
		{
			Assert.StartsWith("== TV-Films NL ==\ntabs: [1 Vandaag]  2 Morgen  3 Nieuws\n", Droid.Run());
		}

		[Fact]
		public void ListsTodaysFilms()
		{
			Assert.EndsWith(VandaagScreen, Droid.Run());
		}

		[Fact]
		public void ListsTomorrowsFilms()
		{
			// "tap 4" opens the night film's details, where the text reads "morgennacht".
			var output = Droid.Run("tab 2", "tap 4");

			Assert.Contains("tabs: 1 Vandaag  [2 Morgen]  3 Nieuws\n1. Jaws | 14:05 | 16:15 | Net5\n", output);
			Assert.Contains("morgennacht van 01:30 tot 03:15 op NPO 2\n", output);
		}

		[Fact]
		public void ShowsAFilmsDetailsAndGoesBackWithoutLoadingAgain()
		{
			var output = Droid.Run("tap 2", "back");

			Assert.Contains("== Amélie ==\nmenu 1: IMDb.com\nmenu 2: FilmTotaal.nl\nmenu 3: ic_action_share.png\nAmélie\n Filmtip! \nZij verandert je leven.\nOp TV\nvandaag van 20:30 tot 22:35 op NPO 3\n", output);
			Assert.Contains("Duur\n122 minuten\nGenre\nKomedie | Romantiek\nCast\nAudrey Tautou | Mathieu Kassovitz\nLand\nFrankrijk | Duitsland\n8.3\n750000 stemmen\n8.4\n1520 stemmen\n", output);
			// FilmOverzicht only adds films, so a second load would add the four films again. The
			// screen would then end with rows 5 to 8, and EndsWith would fail. This proves that
			// returning did not reload.
			Assert.EndsWith(VandaagScreen, output);
		}

		[Fact]
		public void OpensTheFilmOnImdbAndFilmTotaal()
		{
			var output = Droid.Run("tap 2", "menu 1", "menu 2");

			Assert.Contains("open: http://www.imdb.com/title/tt0211915/\n", output);
			Assert.Contains("open: http://www.filmtotaal.nl/film/2415\n", output);
		}

		[Fact]
		public void SharesAFilm()
		{
			// Menu 3 is the share icon. The film's time line and its filmtotaal link go into the
			// shared text.
			Assert.Contains("share: Deel film\nsubject: The Matrix\nIk ga deze film vandaag van 22:45 tot 01:10 op RTL 7 kijken.\nhttp://www.filmtotaal.nl/film/173\n", Droid.Run("tap 3", "menu 3"));
		}

		[Fact]
		public void ListsTheNews()
		{
			var output = Droid.Run("tab 3");

			Assert.Contains("[3 Nieuws]\nmenu 1: ic_action_refresh.png\n1. Nieuwe trailer voor de zomerfilm | Gepost op ", output);
			Assert.Contains("3. Bioscoopbezoek stijgt | Gepost op ", output);
		}

		[Fact]
		public void RefreshLoadsTheNewsAgain()
		{
			using (var droid = new Droid())
			{
				// The tab opens while the data folder is empty, so the first news load fails.
				// ReadUntil waits for the alert before the folder is restored, so the failed
				// request cannot land on the restored data.
				Server.WithoutData(() =>
				{
					droid.Type("tab 3");
					droid.ReadUntil(NieuwsAlert);
				});
				// The refresh item loads the news again, this time with data.
				droid.Type("menu 1");

				Assert.Contains("1. Nieuwe trailer voor de zomerfilm | Gepost op ", droid.Close());
			}
		}

		[Fact]
		public void ShowsANewsItem()
		{
			var output = Droid.Run("tab 3", "tap 2");

			Assert.Contains("== Filmfestival maakt programma bekend ==\nmenu 1: ic_action_share.png\nFilmfestival maakt programma bekend\nGepost op ", output);
			Assert.EndsWith("Het festival opent dit jaar met een Nederlandse film.\n", output);
		}

		[Fact]
		public void SharesANewsItem()
		{
			Assert.Contains("share: Deel filmnieuws\nsubject: Filmfestival maakt programma bekend\nhttp://localhost:5080/nieuws/festival\n", Droid.Run("tab 3", "tap 2", "menu 1"));
		}

		[Fact]
		public void FailedLoadShowsAnAlertAndLoadsAgainWhenTheTabReturns()
		{
			using (var droid = new Droid())
			{
				// The first tab loads as soon as the app starts. Waiting for the alert here makes
				// sure that load ran against the empty folder.
				Server.WithoutData(() => droid.ReadUntil(FilmsAlert));
				// Leaving and coming back sends Appearing again. _noData is still true, so the
				// films are loaded again.
				droid.Type("tab 2", "tab 1");

				Assert.EndsWith(VandaagScreen, droid.Close());
			}
		}
	}
}
