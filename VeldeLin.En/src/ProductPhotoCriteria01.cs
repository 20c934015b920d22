/*
 * Holds product photo search values: an optional id, a path, the product code and a plain display
 * flag.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
	public class ProductPhotoCriteria01
	{
		public long? Id { get; set; }
		public string Path { get; set; }
		public string ProductCode { get; set; }
		public bool Display { get; set; }
	}
}
