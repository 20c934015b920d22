/*
 * Holds part photo search values: an optional id, a path, the part id and a nullable display flag.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
	public class PartPhotoCriteria01
	{
		public long? Id { get; set; }
		public string Path { get; set; }
		public Guid PartId { get; set; }
		public bool? Display { get; set; }
	}
}
