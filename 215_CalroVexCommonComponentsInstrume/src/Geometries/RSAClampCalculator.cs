/*
 * Specializes DMAClampCalculator for RSA clamps, passing the DMAClampGeometry to the base
 * constructor and adding no behavior of its own.
 */
#region Using directives

using CalroVex.CommonComponents.RheologyGeneral.Geometries;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	public class RSAClampCalculator :  DMAClampCalculator
	{
		public RSAClampCalculator(DMAClampGeometry c):base (c)
        {

        }
	}
}
