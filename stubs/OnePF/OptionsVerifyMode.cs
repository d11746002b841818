// Stand-in for OpenIAB's OnePF.OptionsVerifyMode.
namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING
	}
}
