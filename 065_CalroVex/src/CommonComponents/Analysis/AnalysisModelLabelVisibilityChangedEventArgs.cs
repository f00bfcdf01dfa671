/*
 * Carries no data beyond EventArgs; its type alone marks a label-visibility change.
 */
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisModelLabelVisibilityChangedEventArgs : EventArgs { }
}
