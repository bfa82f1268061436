/// <summary>
/// Holds one page of a user's items, with total count, page count and range bounds.
/// </summary>
public class ItemsInfo
{
    public PageModel pageModel;
    public int totalCount;
    public int totalPage;
    public System.Collections.Generic.List<UserItem> list;
    public int start;
    public int end;
}
