// Stand-in for Xamarin.Forms' Android platform, which needs the Android SDK: Forms.Init installs a
// Xamarin.Forms platform (Device.PlatformServices, alerts), and AndroidActivity shows the pages on a
// text screen, with typed taps (tab N, tap N, menu N, back), in place of the renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Android.Content.Context Context { get; private set; }

		public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
		{
			Context = activity;
			Device.PlatformServices = new PlatformServices();
			// An alert is printed and its button pressed.
			MessagingCenter.Subscribe<Page, AlertArguments>(activity, Page.AlertSignalName, (page, alert) =>
			{
				Console.WriteLine("alert: {0} / {1}", alert.Title, alert.Message);
				alert.SetResult(true);
			});
		}

		class PlatformServices : IPlatformServices
		{
			readonly Thread _mainThread = Thread.CurrentThread;
			readonly SynchronizationContext _mainContext = SynchronizationContext.Current;

			public bool IsInvokeRequired { get { return Thread.CurrentThread != _mainThread; } }

			public string RuntimePlatform { get { return Device.Android; } }

			public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }

			public void BeginInvokeOnMainThread(Action action)
			{
				_mainContext.Post(_ => action(), null);
			}

			public Assembly[] GetAssemblies()
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				// Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption
				return new[] { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 }[(int)size];
			}

			public IIsolatedStorageFile GetUserStoreForApplication()
			{
				return new Storage();
			}

			public void OpenUriAction(Uri uri)
			{
				Console.WriteLine("open: " + uri);
			}

			// Nothing in the app asks for these.
			public Ticker CreateTicker() { throw new NotSupportedException(); }
			public string GetHash(string input) { throw new NotSupportedException(); }
			public string GetMD5Hash(string input) { throw new NotSupportedException(); }
			public Color GetNamedColor(string name) { throw new NotSupportedException(); }
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
						public void StartTimer(TimeSpan interval, Func<bool> callback) { throw new NotSupportedException(); }
			public void QuitApplication() { throw new NotSupportedException(); }
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The app's storage, in a temporary folder; UriImageSource keeps its image cache folder here.
		/// </summary>
		class Storage : IIsolatedStorageFile
		{
			readonly string _root = Path.Combine(Path.GetTempPath(), "TVFilmsNL");

			public Task CreateDirectoryAsync(string path)
			{
				Directory.CreateDirectory(Path.Combine(_root, path));
				return Task.CompletedTask;
			}

			public Task<bool> GetDirectoryExistsAsync(string path)
			{
				return Task.FromResult(Directory.Exists(Path.Combine(_root, path)));
			}

			// Images are not loaded on this text screen, so nothing reads or writes the cache.
			public Task<bool> GetFileExistsAsync(string path) { throw new NotSupportedException(); }
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { throw new NotSupportedException(); }
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { throw new NotSupportedException(); }
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) { throw new NotSupportedException(); }
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class AndroidActivity : global::Android.App.Activity
	{
		Page _page;

		/// <summary>
		/// Shows the page as a renderer would; a NavigationPage's pushes and pops show their page too.
		/// </summary>
		public void SetPage(Page page)
		{
			_page = page;
			var navigation = page as NavigationPage;
			if (navigation != null)
			{
				navigation.Pushed += (sender, e) =>
				{
					var stack = navigation.Navigation.NavigationStack;
					stack[stack.Count - 2].SendDisappearing();
					Show(e.Page);
				};
				navigation.Popped += (sender, e) =>
				{
					e.Page.SendDisappearing();
					Show(navigation.CurrentPage);
				};
			}
			Show(page);
		}

		/// <summary>
		/// Marks the page and the pages it shows as on screen (Xamarin.Forms holds alerts back until then)
		/// and sends Appearing, which reaches the pages it shows.
		/// </summary>
		static void Show(Page page)
		{
			for (var shown = page; shown != null; shown = (shown as IPageContainer<Page>)?.CurrentPage)
				shown.IsPlatformEnabled = true;
			page.SendAppearing();
		}

		/// <summary>
		/// The top page of the navigation stack.
		/// </summary>
		Page Top { get { return (_page as NavigationPage)?.CurrentPage ?? _page; } }

		/// <summary>
		/// The page whose content is on screen: the current tab while the TabbedPage shows.
		/// </summary>
		Page Visible { get { return (Top as TabbedPage)?.CurrentPage ?? Top; } }

		internal override bool Busy { get { return _page != null && Visible.IsBusy; } }

		internal override void Draw()
		{
			Console.WriteLine("== {0} ==", Top.Title);
			var tabs = Top as TabbedPage;
			if (tabs != null)
				Console.WriteLine("tabs: " + string.Join("  ", tabs.Children.Select((tab, i) => tab == tabs.CurrentPage ? string.Format("[{0} {1}]", i + 1, tab.Title) : (i + 1) + " " + tab.Title)));
			var items = Menu;
			for (var i = 0; i < items.Count; i++)
				Console.WriteLine("menu {0}: {1}", i + 1, items[i].Text ?? ((FileImageSource)items[i].IconImageSource).File);
			var list = List;
			if (list == null)
			{
				foreach (var text in Labels(Visible))
					Console.WriteLine(text);
				return;
			}
			var row = 0;
			foreach (var item in list.ItemsSource ?? new object[0])
			{
				var cell = (ViewCell)list.ItemTemplate.CreateContent();
				cell.BindingContext = item;
				Console.WriteLine("{0}. {1}", ++row, string.Join(" | ", Labels(cell.View)));
			}
		}

		List<ToolbarItem> Menu { get { return Top.ToolbarItems.Concat(Visible == Top ? new ToolbarItem[0] : Visible.ToolbarItems).ToList(); } }

		ListView List { get { return (Visible as ContentPage)?.Content as ListView; } }

		/// <summary>
		/// The texts of the visible Labels under the element, in order.
		/// </summary>
		static IEnumerable<string> Labels(Element element)
		{
			var label = element as Label;
			if (label != null && label.IsVisible && !string.IsNullOrEmpty(label.Text))
				yield return label.Text;
			foreach (var child in ((IElementController)element).LogicalChildren)
				foreach (var text in Labels(child))
					yield return text;
		}

		internal override void Input(string command)
		{
			var words = command.Split(' ');
			int n;
			if (words.Length == 2 && int.TryParse(words[1], out n) && n > 0)
			{
				var tabs = Top as TabbedPage;
				var list = List;
				if (words[0] == "tab" && tabs != null && n <= tabs.Children.Count)
				{
					tabs.CurrentPage.SendDisappearing();
					tabs.CurrentPage = tabs.Children[n - 1];
					Show(tabs.CurrentPage);
					return;
				}
				if (words[0] == "tap" && list?.ItemsSource != null && n <= list.ItemsSource.Cast<object>().Count())
				{
					list.NotifyRowTapped(n - 1, null);
					return;
				}
				if (words[0] == "menu" && n <= Menu.Count)
				{
					((IMenuItemController)Menu[n - 1]).Activate();
					return;
				}
			}
			if (command == "back" && Top != _page)
			{
				_page.Navigation.PopAsync();
				return;
			}
			Console.WriteLine("gebruik: tab N | tap N | menu N | back");
		}
	}
}
