using System;
using System.IO;
using Xunit;

// The tests share one FilmServer on localhost:5080, and some point it at another data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TV_Films_NL.Tests
{
	static class Server
	{
		static readonly Lazy<object> Listener = new Lazy<object>(FilmServer.FilmServer.Start);

		public static void Start()
		{
			_ = Listener.Value;
		}

		/// <summary>
		/// Runs the action while the server reads an empty data folder, so every request fails.
		/// </summary>
		public static void WithoutData(Action action)
		{
			var data = FilmServer.FilmServer.DataFolder;
			FilmServer.FilmServer.DataFolder = Directory.CreateTempSubdirectory().FullName;
			try
			{
				action();
			}
			finally
			{
				FilmServer.FilmServer.DataFolder = data;
			}
		}
	}
}
