/*
 * Holds route search values: code, name and a nullable active flag.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
	public class RouteCriteria01
	{
		public string Code { get; set; }
		public string Name { get; set; }
		public bool? IsActive { get; set; }
	}
}
