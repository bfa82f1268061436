/// <summary>
/// Groups paging fields with a Sort object holding two flags that nothing keeps consistent.
/// </summary>
public class PageModel
{
    public int pageNumber;   //当前页面
    public int papageSize;    //每页显示的行数
    public Sort sort;
}

public class Sort
{
    public bool sorted;
    public bool unsorted;
}
