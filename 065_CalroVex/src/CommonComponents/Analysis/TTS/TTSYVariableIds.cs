/*
 * Fixes the order of the four Y shift variable ids; GetVariable maps indexes 0 to 3 onto Y1Shift
 * to Y4Shift, and any other index throws.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.TTS
{
	public static class TTSYVariableIds
	{
		private static readonly List<Guid> Variables;

		static TTSYVariableIds()
		{
			Variables = new List<Guid>();

			Variables.Add(VariableConstants.Y1Shift);
			Variables.Add(VariableConstants.Y2Shift);
			Variables.Add(VariableConstants.Y3Shift);
			Variables.Add(VariableConstants.Y4Shift);
		}

		public static Guid GetVariable(int index)
		{
			return Variables[index];
		}
	}
}
