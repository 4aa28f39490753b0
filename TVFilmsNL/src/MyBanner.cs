// Stand-in: the place of the ad banner under the film details. No ad service is rebuilt here,
// so it stays a plain empty view.
using Xamarin.Forms;

namespace TV_Films_NL
{
	public class MyBanner : View
	{
	}
}
