/*
 * Pairs a tag symbol with an arbitrary element, with value equality over both parts.
 */
using System;
using System.Collections.Generic;

namespace Immutable2.Encoding {
	public sealed class TaggedElement : IEquatable<TaggedElement> {
		public readonly Symbol Tag;
		public readonly object Element;

		public TaggedElement (Symbol tag, object element) {
			Tag = tag;
			Element = element;
		}

		public override int GetHashCode() {
			// Adds the two hashes; a null element counts as 0, consistent with Equals treating two
			// null elements as equal.
			return Tag.GetHashCode() + (Element?.GetHashCode() ?? 0);
		}

		public override bool Equals (object obj) {
			return Equals(obj as TaggedElement);
		}

		public bool Equals (TaggedElement other) {
			if (ReferenceEquals(this, other))
				return true;
			if (ReferenceEquals(other, null))
				return false;
			return
				EqualityComparer<Symbol>.Default.Equals(Tag, other.Tag) &&
				EqualityComparer<object>.Default.Equals(Element, other.Element);
		}

		public override string ToString() {
			// Renders as "#", the tag, a space and the element, with a null element shown as nil.
			return "#" + Tag.ToString() + " " + (Element?.ToString() ?? "nil");
		}

		public static bool operator == (TaggedElement left, TaggedElement right) {
			// The default comparer returns true for two nulls and false for exactly one null, and
			// otherwise calls Equals.
			return EqualityComparer<TaggedElement>.Default.Equals(left, right);
		}

		public static bool operator != (TaggedElement left, TaggedElement right) {
			return !EqualityComparer<TaggedElement>.Default.Equals(left, right);
		}
	}
}
