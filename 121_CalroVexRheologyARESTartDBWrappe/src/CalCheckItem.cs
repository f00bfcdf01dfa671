using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
	/// <summary>
	/// One expected calibration value for a single object, checked against what the controller
	/// reports back.
	/// </summary>
	public class CalCheckItem
	{
		enum CheckType {ChkInt, ChkUInt, ChkFlt, ChkFltArray}

		public TocDef TdItem {get; private set;}
		public float FltNew{get; private set;}
		public float[] FltArrayNew{get; private set;}
		public int IntNew{get; private set;}
		public uint UIntNew{get; private set;}
		public bool Checked {get; private set;}

		public CalCheckItem(TocDef td, float fltNew)
		{
			TdItem = td;
			Checked = false;
			FltNew = fltNew;
			chkType = CheckType.ChkFlt;
		}

		public CalCheckItem(TocDef td, float[] fltArrayNew)
		{
			TdItem = td;
			Checked = false;
			FltArrayNew = fltArrayNew;
			chkType = CheckType.ChkFltArray;
		}


		public CalCheckItem(TocDef td, int intNew)
		{
			TdItem = td;
			Checked = false;
			IntNew = intNew;
			chkType = CheckType.ChkInt;
		}

		public CalCheckItem(TocDef td, uint uIntNew)
		{
			TdItem = td;
			Checked = false;
			UIntNew = uIntNew;
			chkType = CheckType.ChkUInt;
		}


		public override string ToString()
		{
			return "CalCheck[" + TdItem.ToString() + "] : " + chkType.ToString();
		}

		CheckType chkType;


		/// <summary>
		/// Once Checked is true the controller is not read again. A TartDBExeception is logged and
		/// leaves the item unchecked, so it can be retried; other exceptions propagate.
		/// </summary>
		public bool Check(ISuperTartDB tart)
		{
			if (!Checked)
			{
				try
				{
					switch (chkType)
					{
					case CheckType.ChkInt:
						checkInt(tart);
						break;
					case CheckType.ChkUInt:
						checkUInt(tart);
						break;
					case CheckType.ChkFlt:
						checkFloat(tart);
						break;
					case CheckType.ChkFltArray:
						checkFloatArray(tart);
						break;
					}
				}
				catch (TartDBExeception e)
				{
					System.Diagnostics.Trace.WriteLine("CalCheckItem.Check( " + TdItem.ToString() + " ) exception: " + e.Message);
				}
			}

			return Checked;

		}





		bool checkFloat(ISuperTartDB tart)
		{
			float fltRet = tart.PullFloatObject(TdItem);

			// Floats are compared approximately, so rounding on the round trip does not fail the
			// check.
			Checked = fltRet.EqualishTo(FltNew);

			return Checked;
		}

		bool checkInt(ISuperTartDB tart)
		{
			int intRet = tart.PullIntObject(TdItem);

			Checked = intRet == IntNew;

			return Checked;
		}

		bool checkUInt(ISuperTartDB tart)
		{
			uint uintRet = tart.PullUIntObject(TdItem);

			Checked = uintRet == UIntNew;

			return Checked;
		}

		/// <summary>
		/// Pulls only the first len elements and compares them with tolerance; if the wait times
		/// out, Checked keeps its old value.
		/// </summary>
		bool checkFloatArray(ISuperTartDB tart)
		{
			int len = FltArrayNew.Length;
			tart.PullObjectFromServer(TdItem, 0, len);
			bool ok = false;
			// The end index is inclusive, so len - 1 covers exactly len elements.
			if (tart.WaitTx(TdItem, 0, len - 1))
			{
				ok=true;
				float[] a = (float[])tart.GetObject(TdItem);
				for (int i = 0; i < len; i++)
				{
					float b = a[i];
					float n = FltArrayNew [i];
					if (!n.EqualishTo(b))
					{
						ok=false;
						break;
					}
				}
				Checked = ok;
			}

			return ok;
		}

	}
}
