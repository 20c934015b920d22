/*
 * Holds staff search values: optional staff, organization unit and position ids, code, name,
 * email, a nullable active flag and autocomplete text.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class StaffCriteria01
    {
        public Guid? Id { get; set; }
        public Guid? OrganizationUnitId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public Guid? PositionId { get; set; }
        public bool? IsActive { get; set; }
        public string AutoCompleteText { get; set; }
    }
}
