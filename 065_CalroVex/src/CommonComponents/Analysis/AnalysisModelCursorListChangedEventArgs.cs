/*
 * Carries no data beyond EventArgs; its type alone marks a cursor-list change.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisModelCursorListChangedEventArgs : EventArgs { }
}
