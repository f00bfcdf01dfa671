/*
 * Registers the thermal analysis transformations with AnalysisManager through a lazily created
 * singleton. The static instance field runs the private constructor once. The constructor loads
 * the shared thermal variables first and then registers the three-run heat capacity
 * transformation. RegisterTransformations adds the calibration transformations for one DSC, TGA or
 * SDT instrument type.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.ThermalGeneral.Analysis;

namespace CalroVex.ThermalGeneral
{
    public sealed class ThermalVariablesLoader
    {
        /// <summary>
        /// Constructor ThermalVariablesLoader private constructor for the singleton
        /// </summary>
        ThermalVariablesLoader()
        {
            // Common thermal variables are loaded before anything here is registered.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();

            AnalysisManager.Instance.RegisterTransformation(new HeatCapacityThreeRunsTransformation());
        }


        /// <summary>
        /// Instance Singleton pattern; get/create singleton ThermalVariablesLoader object
        /// </summary>
        public static ThermalVariablesLoader Instance
        {
            // Reading this property triggers the static field initialiser, which runs the
            // constructor exactly once. That is why an empty EnsureLoaded is enough to load
            // everything.
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// EnsureLoaded makes sure the singleton has been created
        /// </summary>
        public void EnsureLoaded()
        {

        }


        /// <summary>
        /// RegisterTransformations registers the transformations for each Elsafen cal (SDT,DSC,TGA)
        /// </summary>
        /// <param name="type">CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType in any thermal instrument</param>
        public void RegisterTransformations(InstrumentType type)
        {
            // Only the three Discovery types register anything. Any other InstrumentType adds no
            // transformations. DSC gets two calibration transformations and three temperature-set
            // transformations, TGA gets two, and SDT gets one weight calibration.
            if (type == (InstrumentType.CALROVEX_DISCOVERY_DSC))
            {
                AnalysisManager.Instance.RegisterTransformation(new TZeroCalibrationTransformation());
                AnalysisManager.Instance.RegisterTransformation(new HeatCapCalTransformation());

                AnalysisManager.Instance.RegisterTransformation(new TempCalSetTransform());
                AnalysisManager.Instance.RegisterTransformation(new TempOnlyCalSetTransform());
                AnalysisManager.Instance.RegisterTransformation(new TempKCellAllCalSetTransform());
            }
            else if (type == (InstrumentType.CALROVEX_DISCOVERY_TGA))
            {
                AnalysisManager.Instance.RegisterTransformation(new TGATempCalSetTransform());
                AnalysisManager.Instance.RegisterTransformation(new AddTGATemperatureTransformation());
            }
            else if (type == (InstrumentType.CALROVEX_DISCOVERY_SDT))
            {
                AnalysisManager.Instance.RegisterTransformation(new SDTWeightCalTransformation());
            }
        }

        // Singleton instance.
        static readonly ThermalVariablesLoader instance = new ThermalVariablesLoader();

    }
}
