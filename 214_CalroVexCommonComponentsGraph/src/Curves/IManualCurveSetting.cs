using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Style of one curve that the user sets by hand.
	/// </summary>
	internal interface IManualCurveSetting
	{
	    string Name { get; }
	    string FileAndStepName { get; }
	    string VariableName { get; } 
        /// <summary>
	    /// Gets the variable's name without symbol.
	    /// </summary>
	    /// <value>
	    /// The name of the variable without symbol.
	    /// </value>
        string VariableNameNoSymbol { get; }
        Color Color { get; set; }
		/// <summary>
		/// Symbols are identified by integer ids.
		/// </summary>
		int SymbolId { get; set; }
        int ExtraSymbolId { get; set; }
		LineSettings LineStyle { get; set; }
		/// <summary>
		/// CurveSettings groups colour, symbols and line style, so the single properties and this
		/// one overlap.
		/// </summary>
		CurveSettings CurveSettings { get; set; }
	
    }
}
