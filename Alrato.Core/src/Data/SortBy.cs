/*
 * Names one sort column and the direction to sort it in.
 */
namespace Alrato.Core.Data
{
    public class SortBy
    {
        public string Name { get; set; }
        public SortDirection Direction { get; set; }
    }
}
