// Stand-in for OpenIAB's OnePF.Options.
using System.Collections.Generic;

namespace OnePF
{
	public class Options
	{
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
	}
}
