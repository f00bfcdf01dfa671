/*
 * Extends the pair to three ids by overriding Count and the indexer. The inherited Contains and
 * MatchingIndex therefore loop over all three entries.
 */
using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	public class GuidTriple : GuidPair
	{
		public GuidTriple(Guid guid1, Guid guid2, Guid guid3)
			:
			base(guid1, guid2)
		{
			Guid3 = guid3;
		}

		#region properties

		public Guid Guid3
		{
			get;
			protected set;
		}

		public override int Count
		{
			get
			{
				return 3;
			}
		}

		public override Guid this[int index]
		{
			get
			{
				// Index is checked against Count before the switch.
				CheckParameter.ForOutOfRange(index, 0, Count);

				switch (index)
				{
					case 0: return Guid1;
					case 1: return Guid2;
					case 2: return Guid3;
				}

				return Guid1;
			}
		}

		#endregion
	}
}
