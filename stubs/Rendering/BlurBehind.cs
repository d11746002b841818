// Stand-in for the blur image effect (outside rendering code): the blur is not rendered, so setting and resetting its viewport do nothing.
public static class BlurBehind
{
	public static void SetViewport()
	{
	}

	public static void ResetViewport()
	{
	}
}
