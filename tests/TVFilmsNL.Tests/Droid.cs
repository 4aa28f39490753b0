using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace TV_Films_NL.Tests
{
	/// <summary>
	/// The app (TVFilmsNLDroid) on the stand-in device, driven by typed commands as a user would.
	/// </summary>
	sealed class Droid : IDisposable
	{
		readonly Process _process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "TVFilmsNLDroid.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			StandardOutputEncoding = Encoding.UTF8
		});

		public static string Run(params string[] commands)
		{
			using (var droid = new Droid())
			{
				droid.Type(commands);
				return droid.Close();
			}
		}

		public void Type(params string[] commands)
		{
			foreach (var command in commands)
				_process.StandardInput.WriteLine(command);
		}

		/// <summary>
		/// Reads what the app prints up to and with the first line that starts with the text.
		/// </summary>
		public void ReadUntil(string text)
		{
			string line;
			do
			{
				line = _process.StandardOutput.ReadLine();
				Assert.NotNull(line);
			} while (!line.StartsWith(text));
		}

		/// <summary>
		/// Ends the input, which ends the app, and returns what it printed from then on.
		/// </summary>
		public string Close()
		{
			_process.StandardInput.Close();
			var output = _process.StandardOutput.ReadToEnd();
			_process.WaitForExit();
			return output;
		}

		public void Dispose()
		{
			if (!_process.HasExited)
				_process.Kill();
			_process.Dispose();
		}
	}
}
