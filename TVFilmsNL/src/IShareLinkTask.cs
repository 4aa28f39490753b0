namespace TV_Films_NL
{
	/// <summary>
	/// Shares a film or a news item; each platform registers its own implementation with DependencyService.
	/// </summary>
	public interface IShareLinkTask
	{
		void ShareLink(Film film);

		void ShareLink(FilmNieuws filmNieuws);
	}
}
