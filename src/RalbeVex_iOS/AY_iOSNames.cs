
namespace RalbeVex_iOS
{
	/// <summary>Nothing on iOS is called in this build; this keeps the namespace that Test.cs imports.</summary>
	public static class AY_iOSNames
	{
	}
}
