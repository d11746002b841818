// Stand-in for the Facebook SDK's Graph API result.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class GraphResult : ResultBase, IGraphResult
	{
		public IList<object> ResultList { get; private set; }
		/// <summary>
		/// Never set in this stub.
		/// </summary>
		public UnityEngine.Texture2D Texture { get; private set; }

		public GraphResult(IDictionary<string, object> result) : base(result)
		{
			object data;
			ResultList = result.TryGetValue("data", out data) ? data as IList<object> : null;
		}
	}
}
