/*
 * Holds a contact person of a business entity, compared and hashed by its numeric ID alone.
 */
using System;

namespace VeldeLin.En
{
	public class BusinessEntityPersonData01
	{
		
		public long ID { get; set; }
		public string BusinessEntityCode { get; set; }
		public string Name { get; set; }
		public string Division { get; set; }
		public string MobileNo { get; set; }
		public string TelNo { get; set; }
		public string FaxNo { get; set; }
		public string Email { get; set; }

		public override bool Equals(object obj)
		{
			// The runtime types must match exactly; a derived type never equals this one.
			if(obj == null || ! GetType().Equals(obj.GetType()))
			{
				return false;
			}
			else
			{
				BusinessEntityPersonData01 other = obj as BusinessEntityPersonData01;
				return this.ID == other.ID;
			}
		}
		public override int GetHashCode()
		{
			// Consistent with Equals: all records left at the default ID of 0 are equal and share
			// one hash.
			return this.ID.GetHashCode();
		}
	}
}
