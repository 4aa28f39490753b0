/*
 * Tests FilmOverzicht, Film and FilmNieuwsOverzicht directly inside the test process, against the
 * shared FilmServer. Expected times are built from DateTime.Today because the server maps each
 * HH:mm in films.xml onto the requested day. Failures are forced with Server.WithoutData, which
 * points the server at an empty folder.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace TV_Films_NL.Tests
{
	public class DataTests
	{
		public DataTests()
		{
			Server.Start();
		}

		[Fact]
		public async Task LoadsTodaysFilms()
		{
			var overzicht = new FilmOverzicht();
			await overzicht.LoadMovieDataForToday();

			var films = overzicht.OverzichtVandaag;
			Assert.Equal(new[] { "Jaws", "Amélie", "The Matrix", "Casablanca" }, films.Select(f => f.FilmTitel));
			// Loading one day fills only that day's collection.
			Assert.Empty(overzicht.OverzichtMorgen);
			var amelie = films[1];
			Assert.True(amelie.Filmtip);
			Assert.False(films[0].Filmtip);
			Assert.Equal(DateTime.Today.AddHours(20.5), amelie.Starttijd);
			Assert.Equal("vandaag van 20:30 tot 22:35 op NPO 3", amelie.OpTv);
			Assert.Equal("Audrey Tautou | Mathieu Kassovitz", amelie.Cast);
			Assert.Equal("Komedie | Romantiek", amelie.Genre);
			Assert.Equal("Zij verandert je leven.", amelie.Tagline);
			Assert.Equal("http://localhost:5080/covers/amelie.jpg", amelie.Cover);
			var matrix = films[2];
			Assert.Equal(@"images\noposter.jpg", matrix.Cover);
			Assert.Equal("Verenigde Staten | Australië", matrix.Land);
			Assert.Equal("Lana & Lilly Wachowski", matrix.Regisseur);
			// The Matrix runs from 22:45 to 01:10. The end comes before the start, so the server
			// moves it to the next day: today plus one day at 01:10.
			Assert.Equal(DateTime.Today.AddDays(1).AddHours(1) + TimeSpan.FromMinutes(10), matrix.Eindtijd);
			// Casablanca starts at 01:30, before 06:00, so it falls in the night after today and
			// is described as "vannacht".
			Assert.Equal("vannacht van 01:30 tot 03:15 op NPO 2", films[3].OpTv);
		}

		[Fact]
		public async Task LoadsTomorrowsFilms()
		{
			var overzicht = new FilmOverzicht();
			await overzicht.LoadMovieDataForTomorrow();

			var films = overzicht.OverzichtMorgen;
			Assert.Empty(overzicht.OverzichtVandaag);
			Assert.Equal(DateTime.Today.AddDays(1).AddHours(14) + TimeSpan.FromMinutes(5), films[0].Starttijd);
			Assert.Equal("morgen van 20:30 tot 22:35 op NPO 3", films[1].OpTv);
			Assert.Equal("morgennacht van 01:30 tot 03:15 op NPO 2", films[3].OpTv);
		}

		/// <summary>
		/// The cases are 10 of 100 minutes gone (green), 50 gone (orange) and 90 gone (red). Not
		/// started yet (+10) and ended 20 minutes ago (-120) both give grey. The test does not fix
		/// the thresholds between these cases.
		/// </summary>
		[Theory]
		[InlineData(-10, 100, 0, 255, 0)]
		[InlineData(-50, 100, 255, 165, 0)]
		[InlineData(-90, 100, 255, 0, 0)]
		[InlineData(10, 100, 128, 128, 128)]
		[InlineData(-120, 100, 128, 128, 128)]
		public void ProgressColourFollowsTheFilmsProgress(int startInMinutes, int duurInMinutes, int red, int green, int blue)
		{
			var start = DateTime.Now.AddMinutes(startInMinutes);
			var film = new Film { Starttijd = start, Eindtijd = start.AddMinutes(duurInMinutes) };

			Assert.Equal(Color.FromRgb(red, green, blue), film.ProgressNu);
		}

		[Fact]
		public void FilmduurTextWithoutDuration()
		{
			// Without a Filmduur, the text shows three dashes in place of the number.
			Assert.Equal("--- minuten", new Film().FilmduurText);
			Assert.Equal("122 minuten", new Film { Filmduur = "122" }.FilmduurText);
		}

		[Fact]
		public async Task LoadsTheNews()
		{
			var overzicht = new FilmNieuwsOverzicht();
			await overzicht.LoadNewsData();

			var nieuws = overzicht.OverzichtFilmNieuws;
			Assert.Equal(3, nieuws.Count);
			Assert.Equal("Nieuwe trailer voor de zomerfilm", nieuws[0].Titel);
			Assert.Equal("http://localhost:5080/nieuws/trailer", nieuws[0].Link);
			Assert.Equal("De eerste trailer van de grootste film van de zomer is verschenen.", nieuws[0].Nieuws);
			// The expected date is built from 18:30 UTC and converted to local time, so the check
			// holds in any time zone.
			Assert.Equal("Gepost op " + new DateTime(2014, 6, 3, 18, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString("dd MMMM yyyy HH:mm"), nieuws[0].PublicatieDatumString);
		}

		[Fact]
		public void FailedLoadsReachTheCaller()
		{
			var films = new FilmOverzicht();
			var nieuws = new FilmNieuwsOverzicht();

			// Wait() keeps the request inside WithoutData. films.xml is missing, so the server
			// answers 500; nieuws.xml is missing, so it answers 404. Both surface as a
			// WebException, and the collections stay empty.
			Server.WithoutData(() => Assert.ThrowsAsync<WebException>(films.LoadMovieDataForToday).Wait());
			Server.WithoutData(() => Assert.ThrowsAsync<WebException>(nieuws.LoadNewsData).Wait());

			Assert.Empty(films.OverzichtVandaag);
			Assert.Empty(nieuws.OverzichtFilmNieuws);
		}
	}
}
