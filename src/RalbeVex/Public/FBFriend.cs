/*
 * Holds one Facebook user's id, name and extra string properties.
 */
using System.Collections.Generic;

namespace RalbeVex.Public
{
	public class FBFriend
	{
		public string fbId;
		public string name;
		public Dictionary<string, string> property = new Dictionary<string, string>();
	}
}
