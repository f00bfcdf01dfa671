/*
 * Holds an object tag and an immutable element list, both read-only after construction.
 */
using System.Text;

namespace Fressian
{
	public struct TaggedStructure
	{
		public readonly object Tag;
		public readonly Immutable2.IImmutableList Elements;
		public TaggedStructure(object tag, Immutable2.IImmutableList elements)
		{
			Tag = tag;
			Elements = elements;
		}
	}
}
