/// <summary>
/// Bookmarks of map tiles (editBookmark): the type is element 5 of a bookmark row, 0 favourite and
/// 1 march target.
/// </summary>
public class Bookmark
{
	public enum TYPE
	{
		DEFAULT,
		MARCH,
	}

	public enum LABEL
	{
		DEFAULT,
	}
}
