using System;
using System.IO;

#if __IOS__
using Xamarin.Forms;
#endif
using Color = Xamarin.Forms.Color;

namespace TV_Films_NL
{
	public class Film
	{
		private string _cover;
		
		#region Properties

		/// <summary>
		/// FilmTotaal link
		/// </summary>
		public string FilmTotaalLink { get; set; }

		/// <summary>
		/// Film titel
		/// </summary>
		public string FilmTitel { get; set; }

		/// <summary>
		/// Film make year
		/// </summary>
		public string Jaar { get; set; }

		/// <summary>
		/// Film director
		/// </summary>
		public string Regisseur { get; set; }

		/// <summary>
		/// Film actors
		/// </summary>
		public string Cast { get; set; }

		/// <summary>
		/// Film genre
		/// </summary>
		public string Genre { get; set; }

		/// <summary>
		/// Film country of origin
		/// </summary>
		public string Land { get; set; }

		/// <summary>
		/// Absolute path to film cover/still
		/// </summary>
		public string Cover
		{
			get
			{
				return _cover;
			}
			set
			{
				if (Path.GetExtension(value).ToLower() == ".gif")
					_cover = "images\\noposter.jpg"; //HACK: Geen plaatje / cover of iets anders beschikbaar dan de standaard (filmtotaal maakt geen gebruik van 'noposter')
				else
					_cover = value;
			}
		}

		/// <summary>
		/// Film tagline
		/// </summary>
		public string Tagline { get; set; }

		/// <summary>
		/// Film duration in minutes
		/// </summary>
		public string Filmduur { get; set; }

		/// <summary>
		/// Film duration as text
		/// </summary>
		public string FilmduurText
		{
			get
			{
				return String.Format("{0} minuten", string.IsNullOrEmpty(Filmduur) ? "---" : Filmduur);
			}
		}

		/// <summary>
		/// Film synopsis/plot synopsis
		/// </summary>
		public string Synopsis { get; set; }

		/// <summary>
		/// FilmTotaal rating on 10
		/// </summary>
		public string FtRating { get; set; }

		/// <summary>
		/// Number of viewers who voted at FilmTotaal
		/// </summary>
		public string FtStemmen { get; set; }

		/// <summary>
		/// Number of viewers who voted at FilmTotaal (needs to be formatted to let it show some text)
		/// </summary>
		public string FtStemmenText
		{
			get
			{
				return String.Format("{0} stemmen", FtStemmen);
			}
		}

		/// <summary>
		/// ImdbId link
		/// </summary>
		public string ImdbId { get; set; }

		/// <summary>
		/// IMDB rating on 10
		/// </summary>
		public string ImdbRating { get; set; }

		/// <summary>
		/// Number of viewers who voted at IMDB
		/// </summary>
		public string ImdbStemmen { get; set; }

		/// <summary>
		/// Readable version of ImdbStemmen
		/// </summary>
		public string ImdbStemmenText
		{
			get
			{
				return String.Format("{0} stemmen", ImdbStemmen);
			}
		}

		/// <summary>
		/// Film 'End datetime'
		/// </summary>
		public DateTime Eindtijd { get; set; }

		/// <summary>
		/// Beautified end time of the film. Example: '14:45'
		/// </summary>
		public string EindtijdText
		{
			get
			{
				return Eindtijd.ToString("HH:mm");
			}
		}

		/// <summary>
		/// Film 'Start datetime'
		/// </summary>
		public DateTime Starttijd { get; set; }

		/// <summary>
		/// Beautified starttime of the film. Example: '12:30'
		/// </summary>
		public string StarttijdText
		{
			get
			{
				return Starttijd.ToString("HH:mm");
			}
		}
		#endregion

		#region ProgressInfo

		/// <summary>
		/// End time in minutes (seconds and milliseconds are ignored) starting from the Start time
		/// </summary>
		public int Eind
		{
			get
			{
				return Convert.ToInt32((Eindtijd.AddTicks(-Starttijd.Ticks)).TimeOfDay.TotalMinutes);
			}
		}

		/// <summary>
		/// Current time in minutes (seconds and milliseconds are ignored) starting from the Start time
		/// </summary>
		public int Nu
		{
			get
			{
				if (Starttijd > DateTime.Now.GetCorrectDateTime()) return 0;
				return Convert.ToInt32((DateTime.Now.GetCorrectDateTime().AddTicks(-Starttijd.Ticks)).TimeOfDay.TotalMinutes);
			}
		}

		/// <summary>
		/// Duration of the movie showing progress float on a 1 to 0.0 scale
		/// </summary>
		public double Progress
		{
			get
			{
				return (double)Nu / Eind;
			}
		}

		/// <summary>
		/// Actual color of the progress bar
		/// </summary>
		public Color ProgressNu
		{
			get
			{
				if (Nu > Eind || DateTime.Now < Starttijd)
				{
					return Color.FromRgb(128, 128, 128);
				}

				var progress = ((float)Nu / Eind) * 100;

				if (progress < 30)
				{
					return Color.FromRgb(0, 255, 0); //Green
				}

				if (progress < 70)
				{
					return Color.FromRgb(255, 165, 0); //Orange
				}

				return Color.FromRgb(255, 0, 0); //Red
			}
		}

		/// <summary>
		/// Specific ToString type method with detailed information about the start time and the end time
		/// </summary>
		public string OpTv
		{
			get
			{
				return String.Format("{0} van {1} tot {2} op {3}", GetDayText(Starttijd), StarttijdText, EindtijdText, Zender);
			}
		}

		/// <summary>
		/// Determines on which day the film is being shown on tv
		/// </summary>
		/// <param name="startTime">Uses the startTime of the film</param>
		/// <returns>A string with text that represents what the day is</returns>
		private string GetDayText(DateTime startTime)
		{
			var day = "vandaag";

			if (startTime.Date <= DateTime.Now.Date)
				return day;

			day = "morgen";

			//HACK: Times that are between yesterday its 20:00 (DateTime.Now -2 days) and 04:00 means that the user also sees it as "tonight" because the show has not began yet.
			if (startTime.AddDays(-2).Date == DateTime.Now.Date)
				day = "morgennacht";
			else if (startTime.TimeOfDay <= new TimeSpan(04, 00, 00))
				day = "vannacht";

			return day;
		}
		#endregion

		/// <summary>
		/// TV channel where the movie is being shown
		/// </summary>
		public string Zender { get; set; }

		/// <summary>
		/// Determines if the movie is a movie tip or not
		/// </summary>
		public bool Filmtip { get; set; }
	}
}
