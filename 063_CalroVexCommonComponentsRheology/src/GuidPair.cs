using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	/// <summary>
	/// Groups linked scalar ids. Subclasses widen it by overriding Count and the indexer, so
	/// Contains and MatchingIndex cover every slot.
	/// </summary>
	public class GuidPair
	{
		public GuidPair(Guid guid1, Guid guid2)
		{
			Guid1 = guid1;
			Guid2 = guid2;
		}

		protected GuidPair()
		{
		}

		#region properties

		public Guid Guid1
		{
			get;
			protected set;
		}

		public Guid Guid2
		{
			get;
			protected set;
		}

		public virtual int Count
		{
			get
			{
				return 2;
			}
		}

		public virtual Guid this[int index]
		{
			get
			{
				// The range check uses Count, so a subclass with more slots is checked against its
				// own size.
				CheckParameter.ForOutOfRange(index, 0, Count);

				return index == 0
					   ? Guid1
					   : Guid2;
			}
		}

		#endregion

		#region methods

		public bool Contains(Guid id)
		{
			bool contains = false;
			for (int entry = 0; entry < Count; entry++)
			{
				if (this[entry] == id)
				{
					contains = true;
					break;
				}
			}

			return contains;
		}

		/// <summary>
		/// This method returns the index of the first entry that matches the given id
		/// </summary>
		/// <param name="id">value to search</param>
		/// <returns>
		/// negative value indicates the id was not found.
		/// positive value indicates where in the pair the first value matching id is located
		/// </returns>
		public int MatchingIndex(Guid id)
		{
			int matchIndex = -1;
			for (int entry = 0; entry < Count; entry++)
			{
				if (this[entry] == id)
				{
					matchIndex = entry;
					break;
				}
			}

			return matchIndex;
		}

		#endregion
	}
}
