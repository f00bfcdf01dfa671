/*
 * Wraps one integer block and one float block of the instrument database, addressed by TocDef
 * keys, so callers can read, write or clear single entries by enum index. The constructor
 * registers both keys if they are absent and sizes itself from each block's object count. Each
 * write changes one element, pushes it to the server and waits for the transmission before
 * returning.
 */
using System;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;


namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy 
{
	/// <summary>
	/// distributes JamSet float and int jamming flags
	/// into TartDB int and float indicies, specified in constructor
	/// distribution is done by index number, not by flag value
	/// to ensure that intX/20 and floatX/20 will be set for index 1
	/// </summary>
	public class PyDriveJamSet   
	{
		TocDef tdInt;
		TocDef tdFloat;
		int intSize;
		int floatSize;
		ISuperTartDB tart;
		#region class fields

		int[] jamInt;
		object lockFlag = new object();

		#endregion

		public PyDriveJamSet(ISuperTartDB tartSet, TocDef tdIntSet, TocDef tdFloatSet)
		{
			tart = tartSet;

			tdInt = tdIntSet;
			if (tart.TartDic.HasKey(tdInt) == false)
				tart.TartDic.Add(tdInt);
			tart.TartDic[tdInt].OnValueChanged += new TartValue.ValueChanged(PyDriveInt_OnValueChanged);

			TartCast type = tart.GetObjType(tdInt);
			// jamInt is sized from the integer block's object count, so a value assigned to JamInt
			// must not be longer than that.
			intSize = tart.GetObjQty(tdInt);
			jamInt = new int[intSize];

			tdFloat = tdFloatSet;
			if (tart.TartDic.HasKey(tdFloat) == false)
				tart.TartDic.Add(tdFloat);
			TartCast typeFloat = tart.GetObjType(tdFloat);
			floatSize = tart.GetObjQty(tdFloat);
		}

		private void PyDriveInt_OnValueChanged(ITartWrap tw, TocDef tdChng)
		{
		}

		#region class members

		internal int[] JamInt
		{
			get
			{
				lock (lockFlag)
				{
					return jamInt;
				}
			}
			set
			{
				lock (lockFlag)
				{
					// Copies into the existing array rather than replacing it; a longer value
					// makes CopyTo throw.
					value.CopyTo(jamInt, 0);
				}            
			}
		}

		public void Flush()
		{
			// Zeroes every element locally, then pushes each whole block and waits for it, integer
			// block first.
			for (int i = 0; i < intSize; i++)
				tart.SetObject(tdInt, i, 0);
			tart.PushObjectToServer(tdInt);
			tart.WaitTx(tdInt);

			for (int j = 0; j < floatSize; j++)
				tart.SetObject(tdFloat, j, 0.0f);
			tart.PushObjectToServer(tdFloat);
			tart.WaitTx(tdFloat);
		}

		public void SetParam(PyDriveInt id, int iValue)
		{
			int iIndex = (int)id;
			tart.SetObject(tdInt, iIndex, iValue);
			// Only the changed index is pushed, then the call blocks until the transmission
			// finishes.
			tart.PushObjectToServer(tdInt, iIndex);
			tart.WaitTx(tdInt);
		}
		public void SetParam(PyDriveFlt id, double dValue)
		{
			int iIndex = (int)id;
			tart.SetObject(tdFloat, iIndex, (float)dValue);
			tart.PushObjectToServer(tdFloat, iIndex);
			tart.WaitTx(tdFloat);
		}
		public int GetParam(PyDriveInt id)
		{
			int iIndex = (int)id;
			// Reads the whole block and indexes it by the enum's integer value, so an index past
			// the block size throws.
			Int32[] x = (Int32[])tart.GetObject(tdInt);
			int iValue = x[iIndex];
			return iValue;
		}
		public double GetParam(PyDriveFlt id)
		{
			int iIndex = (int)id;
			Single[] x = (Single[])tart.GetObject(tdFloat);
			float dValue = x[iIndex];
			return dValue;
		}

		#endregion
	}
}
