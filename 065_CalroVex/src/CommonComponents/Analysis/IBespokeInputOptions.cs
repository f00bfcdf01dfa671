/*
 * Bundles fast writing, legacy-format reading, ICloneable cloning and deep copying, and adds
 * SaveDefaults. Clone from ICloneable returns object, so callers must cast the result.
 */
using System;

namespace CalroVex.CommonComponents.Analysis
{
	public interface IBespokeInputOptions : CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
		CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable, ICloneable,
        CalroVex.CommonComponents.General.IDeepCopyableFrom
	{
		void SaveDefaults();
	}
}
