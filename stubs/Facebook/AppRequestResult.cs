// Stand-in for the Facebook SDK's app request dialog result.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AppRequestResult : ResultBase, IAppRequestResult
	{
		public string RequestID { get; private set; }
		public IEnumerable<string> To { get; private set; }

		public AppRequestResult(string requestId, List<string> to) : base(new Dictionary<string, object>() { { "request", requestId }, { "to", new List<object>(to) } })
		{
			RequestID = requestId;
			To = to;
		}
	}
}
