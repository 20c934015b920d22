/*
 * Holds staff search values tied to a business entity code. Gender is a nullable bool, while
 * DivisionId and IsActive are plain values that default to 0 and false when not set.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
	public class BusinessEntityStaffCriteria01
	{
		public string BusinessEntityCode { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string Nickname { get; set; }
		public bool? Gender { get; set; }
		public long DivisionId { get; set; }
		public string Address { get; set; }
		public string TelNo { get; set; }
		public string Email { get; set; }
		public string CitizenId { get; set; }
		public string Picture { get; set; }
		public bool IsActive { get; set; }
	}
}
