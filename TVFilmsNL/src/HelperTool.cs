using System;
using System.Net;

namespace TV_Films_NL
{
	static class HelperTool
	{
		/// <summary>
		/// Turns the HTML/XML character entities left in the API's text into characters, e.g. "Am&amp;eacute;lie" into "Amélie"
		/// </summary>
		public static string DecodeXml(string text)
		{
			return WebUtility.HtmlDecode(text);
		}

		/// <summary>
		/// Turns a Unix timestamp (seconds) into the local DateTime
		/// </summary>
		public static DateTime ConvertTimestampToDatetime(int timestamp)
		{
			return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
		}
	}
}
