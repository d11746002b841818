
namespace RalbeVex.Public
{
	/// <summary>Store targets, as AY_Utils.GetTargetType returns them.</summary>
	public static class AY_TargetType
	{
		public const int Google = 2;
		public const int Amazon = 3;
	}
}
