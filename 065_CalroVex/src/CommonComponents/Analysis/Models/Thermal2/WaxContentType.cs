using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.Common.SchemaVersion;
using CalroVex.CommonComponents.DataExportSchema;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.Version;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public enum WaxContentType
	{
		Heavy,
		Light
	}
}
