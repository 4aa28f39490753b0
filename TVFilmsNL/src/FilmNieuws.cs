/*
 * Holds one news item from the feed as strings.
 */
using System;

namespace TV_Films_NL
{
    public class FilmNieuws
    {
        public string Titel { get; set; }
        public string PublicatieDatum { get; set; }
        /// <summary>
        /// Parses the date under the current culture and shows day, full month name, year and
        /// 24-hour time.
        /// </summary>
        public string PublicatieDatumString { get { return string.Format("Gepost op {0}", Convert.ToDateTime(PublicatieDatum).ToString("dd MMMM yyyy HH:mm"));} }
        public string Nieuws { get; set; }
        public string Link { get; set; }
    }
}
