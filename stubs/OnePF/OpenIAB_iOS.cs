// Stand-in for OpenIAB's OnePF.OpenIAB_iOS store name.
namespace OnePF
{
	public class OpenIAB_iOS
	{
		public static readonly string STORE = "appstore";
	}
}
