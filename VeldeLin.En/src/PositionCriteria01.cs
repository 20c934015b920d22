/*
 * Holds position search values: a non-nullable id and a name.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class PositionCriteria01
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
