/*
 * Placeholder ITartValue with a fixed NULL TocDef, NONE cast, a single-space name and no
 * dictionary, so it holds a value and sits in a tree without being tied to any database entry.
 * Index and parent links work as they do in TartValue, but every database transfer throws.
 */
using System.Collections.Generic;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
	public class TartValueBase: VSuperValue, ITartValue
	{
		const TocDef td = TocDef.NULL;
		const TartCast tc = TartCast.NONE;
		const string name = " ";
		readonly ITartDictionary parentDic = null;
		readonly List<ITartValue> childList = new List<ITartValue>();
		int ix;
		ITartValue parentValue;

		#region ITartValue Members

		public Toc09Def.TocDef TD
		{
			get { return td; }
		}

		public TartCast TC
		{
			get { return tc; }
		}


		public string Name { get { return name; } }

		public int DisplayInd { get; set; }

		public bool DisplayChildren { get; set; }
		public ITartDictionary ParentDic { get { return parentDic; } }

		public int IX
		{
			get { return ix; }
			set
			{
				ix = value;
				// The index is passed to every child, but ViewFlag below is a plain property that
				// does not pass down.
				foreach (ITartValue itv in ChildList)
					itv.IX = ix;
			}

		}
		public bool HasChildren { get { return ChildList.Count > 0; } }

		public ITartValue ParentValue { get { return parentValue; }
			set { parentValue = value; }
		}

		public bool LockFlag { get; set; }

		public bool ViewFlag { get; set; }

		public List<ITartValue> ChildList { get { return childList; } }


		public int Level
		{
			get
			{
				int level = 0;
				ITartValue itv = parentValue;
				while (itv != null)
				{
					itv = itv.ParentValue;
					level++;
				}

				return level;
			}
		}

		public void FromTart()
		{
			// Listeners are notified, with a null wrapper and the NULL TocDef, before the
			// exception is thrown.
			if (OnValueChanged != null)
				OnValueChanged(null, TocDef.NULL);
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void ToTart()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public void ToTart(int i)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public event TartValue.ValueChanged OnValueChanged;
		/// <summary>
		/// Even checking for listeners throws here.
		/// </summary>
		public bool HasChangeEvent { get { throw new System.Exception("The method or operation is not implemented.");  } }

		#endregion

		#region ITartValue Members


		string ITartValue.GetString()
		{
			return this.GetString();
		}

		#endregion
	}
}
