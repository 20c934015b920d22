/*
 * Holds holiday search values: an id, a single date, a name, an optional From–To date range and a
 * group code.
 */
using System;

namespace VeldeLin.En
{
	public class HolidayCriteria01
	{
		public long Id { get; set; }
		public DateTime Date { get; set; }
		public string Name { get; set; }
		public DateTime? From { get; set; }
		public DateTime? To { get; set; }
		public string GroupCode { get; set; }
	}
}
