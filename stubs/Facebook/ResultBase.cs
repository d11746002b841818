// Stand-in for the Facebook SDK's result base: what a completed dialog or call hands back.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class ResultBase : IResult
	{
		/// <summary>
		/// No result here sets Error or Cancelled.
		/// </summary>
		public string Error { get; protected set; }
		public IDictionary<string, object> ResultDictionary { get; protected set; }
		public string RawResult { get; protected set; }
		public bool Cancelled { get; protected set; }

		public ResultBase(IDictionary<string, object> result)
		{
			ResultDictionary = result;
			RawResult = ToJson(result);
		}

		static string ToJson(object value)
		{
			IDictionary<string, object> dict = value as IDictionary<string, object>;
			if (dict != null)
			{
				List<string> parts = new List<string>();
				foreach (KeyValuePair<string, object> kv in dict) parts.Add("\"" + kv.Key + "\":" + ToJson(kv.Value));
				return "{" + string.Join(",", parts) + "}";
			}
			IEnumerable<object> list = value as IEnumerable<object>;
			if (list != null && !(value is string))
			{
				List<string> parts = new List<string>();
				foreach (object item in list) parts.Add(ToJson(item));
				return "[" + string.Join(",", parts) + "]";
			}
			// Any scalar, a number or bool included, is written as a quoted string.
			return "\"" + (value == null ? string.Empty : value.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"")) + "\"";
		}
	}
}
