/*
 * Reads typed values from a procedure's scalar pool by Guid, for use by subclasses. Each helper
 * casts the procedure to IHasScalars and the pooled entry to SuperValue. The single-id and array
 * readers index the pool without checking first, and hasScalars can test that beforehand.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class ProcPointsBase
    {
	protected static bool GetBool(IProcedure p, Guid id)
	{
	    return ( (SuperValue) ((IHasScalars)p).ScalarPool[id] ).GetBool();
	}
	protected static double GetDouble(IProcedure p, Guid id)
	{
	    return ( (SuperValue) ((IHasScalars)p).ScalarPool[id] ).GetNumericValue();
	}

	/// <summary>
	/// Returns the value of the first id, in list order, that the pool contains, and ignores any
	/// later ids; an empty list or no match throws.
	/// </summary>
	protected static double GetDouble(IProcedure p, List<Guid> ids)
	{
	foreach (var id in ids)
	    if (((IHasScalars)p).ScalarPool.ContainsScalar(id))
		return ((SuperValue)((IHasScalars)p).ScalarPool[id]).GetNumericValue();
            throw new Exception("GetDouble() not found in list");
	}

	protected static int GetInt(IProcedure p, Guid id)
	{
	    return ((SuperValue)((IHasScalars)p).ScalarPool[id]).GetInt();
	}

	/// <summary>
	/// Same first-match rule as the double list overload.
	/// </summary>
	protected static int GetInt(IProcedure p, List<Guid> ids)
	{
	foreach (var id in ids)
	    if (((IHasScalars)p).ScalarPool.ContainsScalar(id))
		return ((SuperValue)((IHasScalars)p).ScalarPool[id]).GetInt();
            throw new Exception("GetInt() not found in list");
	}

	/// <summary>
	/// Result i holds the value for ids[i], and passing no ids gives an empty array.
	/// </summary>
	protected static double[] GetDoubles(IProcedure p, params Guid[] ids)
	{
	    int count = ids.Length;
	    var values = new double[count];
	    for(int i=0; i<count; ++i)
		values[i] = ((SuperValue)((IHasScalars)p).ScalarPool[ids[i]]).GetNumericValue();
	    return values;
	}

	protected static int[] GetInts(IProcedure p, params Guid[] ids)
	{
	    int count = ids.Length;
	    var values = new int[count];
	    for (int i = 0; i < count; ++i)
		values[i] = ((SuperValue)((IHasScalars)p).ScalarPool[ids[i]]).GetInt();
	    return values;
	}

	/// <summary>
	/// Stops at the first missing id; with no ids it returns true.
	/// </summary>
	protected static bool hasScalars(IProcedure p, params Guid[] ids)
	{
            foreach (var id in ids)
                if (!((IHasScalars)p).ScalarPool.ContainsScalar(id))
                    return false;
            return true;
	}
    }
}
