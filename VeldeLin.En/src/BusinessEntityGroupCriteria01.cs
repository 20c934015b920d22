using VeldeLin.En;

namespace VeldeLin.En
{
	/// <summary>
	/// Search filter for business entity groups. ParentBEGroupCode and IsRootNode narrow by
	/// position in the group tree.
	/// </summary>
	public class BusinessEntityGroupCriteria01
	{
		public string Code { get; set; }
		public string Name { get; set; }
		public bool? IsActive { get; set; }
		public string ParentBEGroupCode { get; set; }
		public bool? IsRootNode { get; set; }
	}
}
