/*
 * Shows a page listing film news items. Data is loaded on first appearance, and again whenever the
 * refresh toolbar item is activated. Each load builds a fresh FilmNieuwsOverzicht, awaits its feed
 * download and binds the resulting collection to the list. The _noData flag is set in the
 * constructor and cleared only by a successful load, so OnAppearing keeps retrying until data
 * arrives. Tapping a row pushes a NewsDetailPage for that item, and the selection is cleared at
 * once so the row does not stay highlighted.
 */
using Xamarin.Forms;

namespace TV_Films_NL
{
    class FilmNewsPage : ContentPage
    {
        private readonly ListView _mainListView;        
        /// <summary>
        /// Stays true until a load succeeds, so returning from a detail page to a filled list does
        /// not fetch again.
        /// </summary>
        bool _noData = false;
        FilmNieuwsOverzicht _newsView;

        /// <summary>
        /// Builds the list and template and registers the handlers. The load itself is deferred to
        /// OnAppearing by setting _noData.
        /// </summary>
        public FilmNewsPage()
        {
            //Titel
            Title = "Nieuws";

		    //Listview
            _mainListView = new ListView{
                RowHeight = 68,
                HasUnevenRows = false
            };
            Content = _mainListView;
            
            //Wijzigen itemtap
            _mainListView.ItemTapped += MainListViewOnItemTapped;
            
            //Datatemplate
            _mainListView.ItemTemplate = CreateFilmNewsDataTemplate();

            //Item selected wijzigen
            _mainListView.ItemSelected += MainListViewOnItemSelected;

            //_noData = true
            _noData = true;

            SetToolbarItems();
        }
        
        /// <summary>
        /// The base call comes first; the load runs only while nothing has been bound yet. Because
        /// the method is async void, the page appears before the load finishes, and IsBusy signals
        /// progress meanwhile.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (_noData == true)
            {
                await LoadNews();
            }
        }

        private void MainListViewOnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, which only sets
            // null again, so it does not loop. Navigation is done in ItemTapped instead.
            _mainListView.SelectedItem = null;
        }

        private void MainListViewOnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast holds because ItemsSource is only ever the overview's FilmNieuws
            // collection. PushAsync is not awaited, so the handler returns immediately.
            Navigation.PushAsync(new NewsDetailPage((FilmNieuws)e.Item));
        }
        
        /// <summary>
        /// Public so callers can force a reload; each call replaces the overview object and rebinds
        /// the list once the load succeeds, so a failed reload keeps the list shown.
        /// </summary>
        public async System.Threading.Tasks.Task LoadNews()
        {
            //Busy indicator
            this.IsBusy = true;

            //Foutcheck
            bool fout = false;
            
            //Laad data in busy indicator en haal ze op
            try
            {
                //Instancieer
                _newsView = new FilmNieuwsOverzicht();
                
                //Laad data
                await _newsView.LoadNewsData();

                //Zet listview data
                _mainListView.ItemsSource = _newsView.OverzichtFilmNieuws;

                // Cleared only after the items are bound, so a failed load leaves it true and the
                // next OnAppearing retries.
                _noData = false;
                
            }
            catch (System.Exception)
            {
                // Catches failures from creating, downloading, parsing or binding. The flag defers
                // the alert until IsBusy has been reset, so the indicator is not left running
                // behind the dialog.
                fout = true;

            }
            //Busy indicator
            this.IsBusy = false;

            if (fout)
            {
                await DisplayAlert("Fout bij ophalen gegevens", "Er is een fout opgetreden bij het ophalen van het filmnieuws. Probeer a.u.b. opnieuw.", "OK");
            }
        }

        /// <summary>
        /// The factory runs for each cell the ListView creates. Each cell's BindingContext is one
        /// FilmNieuws, which the label bindings read.
        /// </summary>
        private static DataTemplate CreateFilmNewsDataTemplate()
        {
            return new DataTemplate(() =>
                {
                    //Set up Grid
                    var grid = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition
                            {
                                // Auto sizing makes this column as wide as its content, the
                                // 64-wide image.
                                Width = new GridLength(70, GridUnitType.Auto)
                            },
                            new ColumnDefinition
                            {
                                Width = new GridLength(1, GridUnitType.Star)
                            }
                        },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

				    //Image
				    var image = new Image {Source = "filmnieuws.png", HeightRequest = 64, WidthRequest=64, VerticalOptions = LayoutOptions.CenterAndExpand};

					//Titel
                    var titleLabel = new Label {VerticalOptions = LayoutOptions.End, Font = Font.SystemFontOfSize(NamedSize.Medium, FontAttributes.Bold)};
                    // Paths resolve against the cell's FilmNieuws. The date label binds to the
                    // formatted PublicatieDatumString rather than the raw feed text.
                    titleLabel.SetBinding(Label.TextProperty, "Titel");
                    
                    //Publicatie datum
                    var publicationDateLabel = new Label {
                                                            VerticalOptions = LayoutOptions.Start, 
                                                            Font = Font.SystemFontOfSize(NamedSize.Small, FontAttributes.Italic)
                                                        };
                    publicationDateLabel.SetBinding(Label.TextProperty, "PublicatieDatumString");
                    
                    //Sub grid
                    var subGrid = new Grid
                                      {
                                          ColumnDefinitions =
                                              {
                                                  new ColumnDefinition
                                                      {
                                                          Width = new GridLength(1, GridUnitType.Star)
                                                      }
                                              },
                                          RowDefinitions =
                                              {
                                                  new RowDefinition
                                                      {
                                                          Height = new GridLength(1, GridUnitType.Auto)
                                                      },
                                                  new RowDefinition
                                                      {
                                                          Height = new GridLength(1, GridUnitType.Auto)
                                                      },
                                              },
                                          VerticalOptions = LayoutOptions.Center,
                                          HorizontalOptions = LayoutOptions.FillAndExpand
                                      };

					//Sub grid toevoegen
                    {
                        // Title goes in the top auto-height row and the date below it. With the
                        // sub grid centred and the labels aligned End and Start, both lines sit
                        // together in the middle of the row.
                        subGrid.Children.Add(titleLabel, 0, 0);
                        subGrid.Children.Add(publicationDateLabel, 0, 1);
                    }

					//Grid toevoegen: afbeelding, sub grid
                    grid.Children.Add(image, 0, 0);
				    // The image takes column 0, and the text takes column 1 with all remaining
				    // width.
				    grid.Children.Add(subGrid, 1, 0);

				    //ViewCell
				    // Height 68 matches the list's RowHeight, which is fixed because HasUnevenRows
				    // is false.
                    return new ViewCell {View = grid, Height = 68};
                });
        }
        
        void SetToolbarItems()
        {
            //Refresh
            var refreshToolbarItem = new ToolbarItem
                {
                    Icon = "ic_action_refresh.png"
                };
            // Refresh calls LoadNews regardless of _noData, so it reloads even when data is
            // already shown.
            refreshToolbarItem.Activated += RefreshToolbarItemOnActivated;
            ToolbarItems.Add(refreshToolbarItem);
        }

        /// <summary>
        /// Load errors are caught and alerted inside LoadNews, so this handler only awaits it.
        /// </summary>
        async void RefreshToolbarItemOnActivated(object sender, System.EventArgs eventArgs)
        {
            //Refresh list view
            await LoadNews();
        }
    }
}
