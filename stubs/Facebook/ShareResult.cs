// Stand-in for the Facebook SDK's share dialog result.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class ShareResult : ResultBase, IShareResult
	{
		public string PostId { get; private set; }

		public ShareResult(string postId) : base(new Dictionary<string, object>() { { "id", postId } })
		{
			PostId = postId;
		}
	}
}
