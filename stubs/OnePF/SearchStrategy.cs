// Stand-in for OpenIAB's OnePF.SearchStrategy.
namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}
}
