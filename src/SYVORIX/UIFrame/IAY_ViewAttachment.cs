namespace SYVORIX.UIFrame
{
	/// <summary>
	/// Marks a component on a view that gets the view's lifecycle calls (OnInit, OnLoad, OnEnterBegin,
	/// OnEnterEnd, OnExitBegin, OnUnload, OnUninit) by method name, at any access level.
	/// </summary>
	public interface IAY_ViewAttachment
	{
	}
}
