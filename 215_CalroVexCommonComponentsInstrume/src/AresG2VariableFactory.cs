using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Registers one variable for each TOC GUID definition with the global variables manager.
	/// </summary>
	public class AresG2VariableFactory
	{
		static public void BuildVariables()
		{
			foreach (TocGuidDef tgd in TocGuid.TartGuidID)
			{
				VariablesManager.Instance.AddVariable(new AresG2TartVariable(tgd));
			}
		}
	}

	/// <summary>
	/// Class that builds a Tart Variable which implements
	/// the Variable abstract class.
	/// </summary>
	public class AresG2TartVariable : Variable
	{
		/// <summary>
		/// The definition passed in is not stored here.
		/// </summary>
		public AresG2TartVariable(TocGuidDef tgd)
		{
		}
	}
}
