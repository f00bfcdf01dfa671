using System;

using System.Collections.Generic;

using System.Linq;


using CalroVex.CommonComponents.General;


using System.Threading.Tasks;

using Bearing = CalroVex.Common.General.EmptyType;



namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>
	/// One cached value per index of a multi-element TocDef. The list object stands at index -1,
	/// and the members carry indices 0 to Count-1.
	/// </summary>
	public class TartList : List<ITartValue>, ITartValue

{

#region Constructors

/// <summary>

/// Empty Constructor

/// </summary>

public TartList()

{

	ix = -1;

	parentDic = null;

ViewFlag = false;

	name = "";

}



/// <summary>

/// Principal constructor that creates a wrapper for the list. The open trigger in Tart will then create the objects.

/// </summary>

/// <param name="td">The TocDef for the list</param>

/// <param name="parent">The parent TartDictionary reference</param>

public TartList(TocDef td, ITartDictionary parent)

{

	ix = -1;	// Lists hold the items we are wrapping, they don't represent them.

	parentDic = parent;

	this.td = td;

	ViewFlag = false;

	name = TartWrap.GetName(td);	// This assumes obj has been previously opened

}



/// <summary>

/// Constructor used when access to TartWrap structural members is desired. We need only a working TartDB server to get this value, the TartDB API will

/// open up the neccessary structures for access.

/// </summary>

/// <param name="tv">The transient TartValue to be put into the List until the larger structure of the List object is determined.</param>

/// <param name="cnt">The qty for these objects</param>

/// <param name="parent">The parent TartDictionary that we are a child of.</param>

public TartList(TartValue tv, int cnt, ITartDictionary parent)

{

	// Lists are capped at MaxListSize, so elements with a higher index are never cached. For
	// example, a quantity of 100 keeps 64.
	if(cnt > MaxListSize) cnt = MaxListSize;



	ix = -1;

	parentDic = parent;

	td = tv.TD;

	tc = tv.TC;

	name = tv.Name;

	ViewFlag = false;



	//This TartValue was passed to us externally. We take that value at index zero instead of creating a new one.

	tv.ParentValue = this;

	// The passed-in value becomes element 0, and its parent is set to this list. The other
	// elements are copied from it.
	Add(tv);



	//Create new one.

	for (int ix = 1; ix < cnt; ix++)

	{

		TartValue ttv = new TartValue(tv);

		ttv.IX = ix;

		// The display index follows the list index.
		ttv.DisplayInd = ix;

		

		Add(ttv);

	}

}



/// <summary>

/// Clone

/// </summary>

/// <param name="tl"></param>

public TartList(TartList tl)

{

	// The clone takes the parent dictionary and the cast but not the flags or the parent value.
	ix = tl.ix;

	tc = tl.TC;

	parentDic = tl.ParentDic;

	td = tl.TD;

	name = tl.name;



	foreach (ITartValue tartValue in tl)

	{

		if (tartValue is TartValue)

			Add(new TartValue(tartValue as TartValue));

		else if (tartValue is TartList)

			Add(new TartList(tartValue as TartList));

	}



}

#endregion



#region Base Overrides

public override string ToString()

{

	return string.Format("TartList: {0}  TC: {1}  Cnt: {2}", this.TD, this.TC, this.Count);

}



public override int GetHashCode()

{

	// Built the same way as the TartDicKey hash, so the -1 index of a list sets every bit.
	return ((int)TD << 16) | IX;

}

#endregion



#region Public Accessors

public const int MaxListSize = 64;



public bool LockFlag {get; set; }



public bool ViewFlag { get; set; }






public int IX { get { return ix; } set { ix = value; } }



public TocDef TD { get { return td; } }



public TartCast TC { get { return tc; } }



public string Name { get { return name; } }



public int DisplayInd { get; set; }



public bool DisplayChildren { get; set; }   // Not Applicable



public ITartValue ParentValue { get { return parentValue; } set { parentValue = value; } }



public ITartDictionary ParentDic { get { return parentDic; } }



public bool HasChildren { get { return Count > 0; } }

#endregion



#region public Methods

/// <summary>

/// Update the instrument with the representation of all the objects in the TartList from an index of 0

/// </summary>

public void ToTart()

{

}



/// <summary>

/// Update from Tart to a single member of the ITartValue at the zero index of the TartList.

/// </summary>

/// <param name="i">The index of the ITartValue to use to get the data from tart</param>

public void ToTart(int i)

{

}





/// <summary>

/// Tell the ITartList to refresh it's list item underlying values from tart.

/// </summary>

public void FromTart()

{

}



/// <summary>

/// Set a value of an item in the list assuming the value is convertable to the underlying internal representation.

/// </summary>

/// <param name="ind">The index in the list</param>

/// <param name="objVal">The value as an object that will be casted to an object inside the representation based on the TartCast</param>

public void SetValue(int ind, Object objVal)

{

}



/// <summary>

/// Set the value as an index of zero, only use this when there is a single entity. It is faster than searching the entire cache as you would need to if you used an index of zero

/// in the SetValue(int ix, object objVal) method.

/// </summary>

/// <param name="objVal">The object that represents the value to be stuffed.</param>

public void SetValue(object objVal)

{

}



#endregion



#region public query methods

/// <summary>

/// Get a string appropriate to the instantiation of this TartValue.

/// </summary>

/// <param name="i">The zero based index into the list of TartValues</param>

/// <returns> The value a a string or TartValue.DoubleErrorString if the value does not exist.</returns>

public string GetString(int i)

{

	// Returns this fixed text for every index and never reads an element.
	return "TartList";

}





/// <summary>

/// Returns a string appropriate to the return type but uses an index of zero applied to the TartValue.

/// </summary>

/// <returns>The value or TartValue.DoubleErrorString value to indicate the value could not be retrieved.</returns>

public string GetString()

{

	return GetString(0); // This works for both internal and external values.

}



/// <summary>

/// This method is redundant, but supports non generic method

/// </summary>

/// <returns>The value or TartValue.DoubleErrorValue to indicate the value could not be retrieved.</returns>

public double GetDouble()

{

	return GetDouble(0);

}



/// <summary>

/// Get a value of TartValue as a double.

/// </summary>

/// <param name="i">The index of the TartValue within the list.</param>

/// <returns>The value or TartValue.DoubleErrorValue to indicate the value could not be retrieved.</returns>

public double GetDouble(int i) { return this[i].GetDouble(); }





/// <summary>

/// This method is redundant, but supports the non-generix TartValue interface

/// </summary>

/// <returns>The value or TartValue.DoubleErrorValue to indicate the value could not be retrieved.</returns>

public int GetInt() { return GetInt(0); }





/// <summary>

/// Get a value of TartValue as an int.

/// </summary>

/// <param name="i">The index of the TartValue within the list.</param>

/// <returns>The value or TartValue.DoubleErrorValue to indicate the value could not be retrieved.</returns>

public int GetInt(int i) { return this[i].GetInt(); }

#endregion





#region Overrides

/// <summary>

/// The level of this item in the structural hierarchy.

/// </summary>

public int Level

{

	get

	{



		int level = 0;



		ITartValue tv = parentValue;



		// Counts how many parents lie above this list, so a list without a parent is level 0.
		while (tv != null)

		{

			tv = tv.ParentValue;

			level++;

		}



		return level;

	}

}

#endregion



#region Events



/// <summary>

/// Provide interface compatibility for value change

/// </summary>

public event TartValue.ValueChanged OnValueChanged;

public bool HasChangeEvent { get { return false; } }



void foo()

{

	if (OnValueChanged != null) // This allows non-windowsforms API users to access our event model without involving WindowsForms.

		OnValueChanged(null, TocDef.NULL);

}
public Task WaitForNextValueFromInstrumentAsync()
{
	// A list never waits; the task it returns is already complete.
	return Task.CompletedTask;
}
#endregion





#region private members

int ix;

readonly TocDef td;

readonly TartCast tc;

readonly string name;

ITartValue parentValue;

readonly ITartDictionary parentDic;
#endregion
	}
}
