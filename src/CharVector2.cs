/// <summary>
/// A board cell: x is the row, y the column. Equal by value; ToPos() is the tile name "<row><col>".
/// </summary>
public class CharVector2
{
	public int x;
	public int y;

	public CharVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static void Set(CharVector2 target, int x, int y)
	{
		target.x = x;
		target.y = y;
	}

	public static void Set(CharVector2 target, CharVector2 src)
	{
		target.x = src.x;
		target.y = src.y;
	}

	public string ToPos()
	{
		return x.ToString() + y.ToString();
	}

	public static bool operator ==(CharVector2 a, CharVector2 b)
	{
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
		{
			return ReferenceEquals(a, b);
		}
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(CharVector2 a, CharVector2 b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == obj as CharVector2;
	}

	public override int GetHashCode()
	{
		return x * 31 + y;
	}
}
