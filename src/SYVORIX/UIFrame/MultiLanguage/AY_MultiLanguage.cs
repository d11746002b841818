namespace SYVORIX.UIFrame.MultiLanguage
{
	/// <summary>
	/// Holds nothing: ModalOverlay.cs imports this namespace and uses none of its types.
	/// </summary>
	internal static class AY_MultiLanguage
	{
	}
}
