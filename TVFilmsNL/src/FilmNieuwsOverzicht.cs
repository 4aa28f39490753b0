/*
 * Downloads the film news feed and parses every item element into a FilmNieuws. The results are
 * kept in an observable collection that the news page binds to. LoadNewsData fetches and loads the
 * XML, then GetNews refills the collection from it.
 */
using System.Linq;

namespace TV_Films_NL
{
    public class FilmNieuwsOverzicht
    {
        public System.Collections.ObjectModel.ObservableCollection<FilmNieuws> OverzichtFilmNieuws { get; set; }

        public FilmNieuwsOverzicht()
        {
            OverzichtFilmNieuws = new System.Collections.ObjectModel.ObservableCollection<FilmNieuws>();
        }
        
        /// <summary>
        /// Request, response and XML errors are not caught here and reach the caller. The response
        /// and reader are disposed when the method returns, after GetNews has run.
        /// </summary>
        public async System.Threading.Tasks.Task LoadNewsData()
        {
            //Webrequest en response
            System.Net.HttpWebRequest httpWebRequest = System.Net.WebRequest.CreateHttp(System.String.Format(ResourceMain.NewsFeed));
            httpWebRequest.Method = "GET";


            using System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse) await httpWebRequest.GetResponseAsync();
            
            //Xml reader
            using var xmlReader = System.Xml.XmlReader.Create(httpWebResponse.GetResponseStream());

            //Xdocument
            var xDoc = System.Xml.Linq.XDocument.Load(xmlReader);
            
            GetNews(xDoc);
        }
        private void GetNews(System.Xml.Linq.XDocument xDoc)
        {
            // Clearing first means the collection holds only the latest feed's items. If parsing
            // fails, the collection stays empty.
            OverzichtFilmNieuws.Clear();
            try
            {
                //Linq query
                var nieuwsXml = from query in xDoc.Descendants("item")
                                select new FilmNieuws
                                {
                                    Titel = query.Element("title").Value,
                                    PublicatieDatum = query.Element("pubDate").Value,
                                    Nieuws = query.Element("description").Value,
                                    Link = query.Element("link").Value
                                };

		        // ToList runs the whole query first, so an item missing title, pubDate,
		        // description or link throws before anything is added.
		        foreach (FilmNieuws filmnieuws in nieuwsXml.ToList())
                {
                    OverzichtFilmNieuws.Add(filmnieuws);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
           
        }
    }
}
