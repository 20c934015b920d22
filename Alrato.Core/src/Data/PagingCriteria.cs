namespace Alrato.Core.Data
{
    /// <summary>
    /// PageIndex counts from 0; PageSize is the number of rows on a page.
    /// </summary>
    public class PagingCriteria
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }
}
