/*
 * Provides one shared object that opens streams over resources embedded in this assembly, reached
 * only through Instance because the constructor is private.
 */
using System.Reflection;
using System.Resources;
namespace CalroVex.CommonComponents.InstrumentARSettings {
	public class InstrumentArData {
		private InstrumentArData()
		{
		}
		public static InstrumentArData Instance {
        get { 
				return LocalInstance; 
			}
		}
		public System.IO.Stream GetResourceStream([System.ComponentModel.Localizable(false)] string resourceName)
		{
			// GetExecutingAssembly gives the assembly holding this code, not the caller's.
			System.Reflection.Assembly ExecutingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// Looks up "CalroVex.Rheology.AR.InstrumentARSettings." + resourceName in this assembly
			// only; returns null when no resource matches.
			return ExecutingAssembly.GetManifestResourceStream("CalroVex.Rheology.AR.InstrumentARSettings." + resourceName);
		}
		/// <summary>
		/// Set once when the type initializes, so Instance never returns null.
		/// </summary>
		private static readonly InstrumentArData LocalInstance = new InstrumentArData();
	}
}
