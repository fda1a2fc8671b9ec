/// <summary>
/// Plain holder for paging values: page index, size, page count and row count.
/// </summary>
public class Page
{
    public int PageIndex;
    public int PageSize;
    public int PageCount;
    public int RowCount;
}
