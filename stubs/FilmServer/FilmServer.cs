// Stand-in for the film-listing API and the film-news RSS feed, which can't be reached here.
// On http://localhost:5080/ it serves the films of its data folder's films.xml on the requested
// day (HH:mm times turned into Unix seconds) and the data folder's nieuws.xml.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace FilmServer
{
	public static class FilmServer
	{
		/// <summary>
		/// Folder with films.xml and nieuws.xml; read on every request.
		/// </summary>
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");

		public static void Main(string[] args)
		{
			if (args.Length > 0)
				DataFolder = args[0];
			Start();
			Console.WriteLine("FilmServer: http://localhost:5080/ (data: {0})", DataFolder);
			Thread.Sleep(Timeout.Infinite);
		}

		public static HttpListener Start()
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:5080/");
			listener.Start();
			Task.Run(() =>
			{
				while (listener.IsListening)
				{
					var context = listener.GetContext();
					Task.Run(() => Handle(context));
				}
			});
			return listener;
		}

		static void Handle(HttpListenerContext context)
		{
			var status = 200;
			string body;
			try
			{
				var path = context.Request.Url.AbsolutePath;
				var nieuws = Path.Combine(DataFolder, "nieuws.xml");
				if (path == "/api/filmsoptv.xml")
					body = Films(context.Request.QueryString["apikey"], context.Request.QueryString["dag"], ref status);
				else if (path == "/feeds/nieuws.xml" && File.Exists(nieuws))
					body = File.ReadAllText(nieuws);
				else
				{
					status = 404;
					body = "Niet gevonden";
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = e.Message;
			}
			var bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// The films of films.xml on the given day (dd-MM-yyyy), in start order. A start before 06:00
		/// falls in the night after that day; an end before its start on the day after the start.
		/// </summary>
		static string Films(string apikey, string dag, ref int status)
		{
			DateTime day;
			if (string.IsNullOrEmpty(apikey))
			{
				status = 403;
				return "Geen apikey";
			}
			if (!DateTime.TryParseExact(dag, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
			{
				status = 400;
				return "Ongeldige dag";
			}
			var films = XDocument.Load(Path.Combine(DataFolder, "films.xml")).Root.Elements("film").Select(film =>
			{
				var start = day + TimeSpan.Parse(film.Element("starttijd").Value, CultureInfo.InvariantCulture);
				if (start.TimeOfDay < TimeSpan.FromHours(6))
					start = start.AddDays(1);
				var end = start.Date + TimeSpan.Parse(film.Element("eindtijd").Value, CultureInfo.InvariantCulture);
				if (end < start)
					end = end.AddDays(1);
				var copy = new XElement(film);
				copy.Element("starttijd").Value = new DateTimeOffset(start).ToUnixTimeSeconds().ToString();
				copy.Element("eindtijd").Value = new DateTimeOffset(end).ToUnixTimeSeconds().ToString();
				return new { start, copy };
			}).OrderBy(film => film.start).Select(film => film.copy);
			return new XDocument(new XElement("filmsoptv", films)).ToString();
		}
	}
}
