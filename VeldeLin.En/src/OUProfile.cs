/*
 * Carries an id, a name and a path for an OU profile, with no logic of its own.
 */
using System;

namespace VeldeLin.En
{
	public class OUProfile
	{
		public Guid Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
	}
}
