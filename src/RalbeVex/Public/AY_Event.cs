
namespace RalbeVex.Public
{
	/// <summary>A dispatched event: its name and the data given to Dispatch.</summary>
	public class AY_Event
	{
		public string name;
		public object data;

		public AY_Event(string name, object data)
		{
			this.name = name;
			this.data = data;
		}
	}
}
