namespace RalbeVex.UI
{
	// Mouse button indices as Input.GetMouseButton takes them.
	public enum MouseButton
	{
		Left = 0
	}
}
