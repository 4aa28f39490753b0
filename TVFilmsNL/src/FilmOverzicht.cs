/*
 * Fetches the TV film listings for today and tomorrow as XML over HTTP and turns each film element
 * into a Film, which is appended to one of two observable collections. Both load methods build the
 * URL from a resource format string with the API key, the date as dd-MM-yyyy and a trailing 0.
 * They then pass the parsed document to GetMovies along with their own collection. The collections
 * are created once in the constructor and only ever appended to, so loading the same day twice
 * adds every film again. A non-OK status becomes an exception carrying the status description, and
 * the catch blocks rethrow unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace TV_Films_NL
{
	public class FilmOverzicht
	{
		public ObservableCollection<Film> OverzichtVandaag { get; set; }
		public ObservableCollection<Film> OverzichtMorgen { get; set; }

		public FilmOverzicht()
		{
			OverzichtVandaag = new ObservableCollection<Film>();
			OverzichtMorgen = new ObservableCollection<Film>();
		}

		public async Task LoadMovieDataForToday()
		{
			try
			{
				var dateToday = DateTime.Now;

				// The date is zero-padded, so day 5 of month 3 becomes "05-03-" followed by the
				// four-digit year.
				var request = HttpWebRequest.CreateHttp(String.Format(ResourceMain.APIRequestUrl, ResourceMain.APIKey,
					String.Format("{0:00}-{1:00}-{2}", dateToday.Day, dateToday.Month, dateToday.Year), 0));
				request.Method = "GET";
				using var response = (HttpWebResponse)await request.GetResponseAsync();

				if (response.StatusCode == HttpStatusCode.OK)
				{
					using var reader = XmlReader.Create(response.GetResponseStream());
					var xDoc = XDocument.Load(reader);

					GetMovies(xDoc, OverzichtVandaag);
				}
				else
				{
					throw new Exception(response.StatusDescription);
				}
			}
			catch
			{
				throw;
			}
		}

		public async Task LoadMovieDataForTomorrow()
		{
			try
			{
				// AddDays rolls over month and year boundaries, so the last day of a month yields
				// the first of the next.
				var dateTomorrow = DateTime.Now.AddDays(1);

				var request = HttpWebRequest.CreateHttp(String.Format(ResourceMain.APIRequestUrl, ResourceMain.APIKey,
					String.Format("{0:00}-{1:00}-{2}", dateTomorrow.Day, dateTomorrow.Month, dateTomorrow.Year), 0));
				request.Method = "GET";
				using var response = (HttpWebResponse)await request.GetResponseAsync();

				if (response.StatusCode == HttpStatusCode.OK)
				{
					using var reader = XmlReader.Create(response.GetResponseStream());
					var xDoc = XDocument.Load(reader);

					GetMovies(xDoc, OverzichtMorgen);
				}
				else
				{
					throw new Exception(response.StatusDescription);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Gets movies from an XML file and adds it to the filmOverzicht
		/// </summary>
		/// <param name="xDoc">Object with xml information</param>
		/// <param name="filmOverzicht">Object with movie information for today/tomorrow</param>
		private void GetMovies(XDocument xDoc, ObservableCollection<Film> filmOverzicht)
		{
			// ToList runs the whole query before anything is added, so a missing element or a
			// non-numeric timestamp in any film throws and leaves the collection untouched. Colons
			// in cast, genre and country become " | " separators.
			var movies = xDoc.Descendants("film").Select(query => new Film
			{
				Cast = HelperTool.DecodeXml(query.Element("cast").Value).Replace(":", " | "),
				Cover = query.Element("cover").Value,
				Eindtijd = HelperTool.ConvertTimestampToDatetime(Convert.ToInt32(query.Element("eindtijd").Value)),
				Filmduur = query.Element("duur").Value,
				Filmtip = query.Element("filmtip").Value == "1",
				FilmTitel = HelperTool.DecodeXml(query.Element("titel").Value),
				FilmTotaalLink = query.Element("ft_link").Value,
				FtRating = query.Element("ft_rating").Value,
				FtStemmen = query.Element("ft_votes").Value,
				Genre = HelperTool.DecodeXml(query.Element("genre").Value).Replace(":", " | "),
				ImdbId = query.Element("imdb_id").Value,
				ImdbRating = query.Element("imdb_rating").Value,
				ImdbStemmen = query.Element("imdb_votes").Value,
				Jaar = query.Element("jaar").Value,
				Land = HelperTool.DecodeXml(query.Element("land").Value).Replace(":", " | "),
				Regisseur = HelperTool.DecodeXml(query.Element("regisseur").Value),
				Starttijd = HelperTool.ConvertTimestampToDatetime(Convert.ToInt32(query.Element("starttijd").Value)),
				Synopsis = HelperTool.DecodeXml(query.Element("synopsis").Value),
				Tagline = HelperTool.DecodeXml(query.Element("tagline").Value).Replace("\n", string.Empty),
				Zender = HelperTool.DecodeXml(query.Element("zender").Value),
			}).ToList();

			// Each Add raises its own change notification for bound views.
			foreach (var movie in movies)
			{
				filmOverzicht.Add(movie);
			}
		}
	}
}
