/*
 * Non-generic comparers that unbox both arguments to one value type and order them ascending,
 * returning -1, 0 or 1. Only the string comparer tolerates nulls; the others throw if either
 * argument is null or of another type.
 */
using System;
using System.Collections;
using System.Globalization;

namespace CalroVex.Common.LightListView
{ 
	public class CompareDouble : IComparer
	{
		public int Compare (object x, object y)
		{
			int iReturn = 0;
			// A NaN on either side fails both tests, so it counts as equal to any value.
			if ((double)x > (double)y)
				iReturn = 1;
			else if ((double)x < (double)y)
				iReturn = -1;
			return iReturn;
		}  
	} 
	
	public class CompareInt : IComparer
	{
		public int Compare (object x, object y)
		{
			int iReturn = 0;
			if ((int)x > (int)y)
				iReturn = 1;
			else if ((int)x < (int)y)
				iReturn = -1;
			return iReturn;
		}
	} 
	
	public class CompareTime : IComparer
	{
		public int Compare (object x, object y)
		{
			return ((DateTime)x).CompareTo ((DateTime)y);
		}
	}

	public class CompareTimeSpan : IComparer
	{
		public int Compare (object x, object y)
		{
			return ((TimeSpan)x).CompareTo ((TimeSpan)y);
		}
	}

	public class CompareString : IComparer
	{
		public int Compare (object x, object y)
		{
			// If either side is null the result is 0, so null ties with everything instead of
			// sorting first; otherwise the comparison is case-sensitive and uses the current
			// culture.
			return (x != null && y != null) ?  string.Compare(x.ToString(), y.ToString(), false, CultureInfo.CurrentCulture) : 0;
		}
	} 
	
	public class CompareGUID : IComparer
	{
		public int Compare (object x, object y)
		{
			return ((Guid)x).CompareTo ((Guid)y);
		}
	} 
	
	public class CompareIP : IComparer
	{
		public int Compare (object x, object y)
		{
			int iReturn = 0;
			if ((long)x > (long)y)
				iReturn = 1;
			else if ((long)x < (long)y)
				iReturn = -1;
			return iReturn;
		}
	} 
} 
