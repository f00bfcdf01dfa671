/*
 * Loads limit definitions into the LimitsPool base from the application's "AsphaltLimits.xml"
 * resource stream at construction.
 */
namespace CalroVex.Asphalt
{
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    public class AsphaltLimits : LimitsPool
    {
		public AsphaltLimits(AsphaltApp app)
        {
            System.IO.Stream stream = app.GetResourceStream("AsphaltLimits.xml");
            LoadLimitsDefinitions(stream);
        }
	}
}
