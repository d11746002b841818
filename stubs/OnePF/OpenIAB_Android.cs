// Stand-in for OpenIAB's OnePF.OpenIAB_Android store names.
namespace OnePF
{
	public class OpenIAB_Android
	{
		public static readonly string STORE_GOOGLE = "STORE_GOOGLE";
		public static readonly string STORE_AMAZON = "STORE_AMAZON";
	}
}
