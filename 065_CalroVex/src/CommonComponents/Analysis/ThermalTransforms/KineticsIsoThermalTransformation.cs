/*
 * Starts the kinetics conversion transform in isothermal mode. The constructor presets
 * ConvParam.ConvType to IsoTemp before the dialog runs, and the dialog uses
 * KineticsConversionTransformForm2. Conversion, naming and eligibility all come from the base
 * class.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.Analysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Kinetics Isothermal Transformation.
    /// </summary>
    public class KineticsIsoThermalTransformation : KineticsConversionTransformation
    {

        /// <inheritdoc />
        protected override Form CreateForm() => new KineticsConversionTransformForm2(this);

        /// <summary>
        /// Key differs from the base class and from the isoconversion variant.
        /// </summary>
        public override string Type => "KineticsIsoThermalPlotTransformation";

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public KineticsIsoThermalTransformation()
        {
            // Runs after the base field initializer has created ConvParam, so the preset is in
            // place before queryForm reads it.
            ConvParam.ConvType = KineticsConversionType.IsoTemp;
        }

        /// <summary>
        /// Display the configuration dialog
        /// </summary>
        /// <returns>true if ok pressed, false otherwise</returns>
        protected override bool queryForm()
        {
            // Same wrapper as the base, but the factory casts to KineticsConversionTransformForm2,
            // matching CreateForm above, and the default result comes from the isothermal-specific
            // provider method.
            return (bool) DialogWrapper.ShowDialog(
                () => (KineticsConversionTransformForm2) CreateForm(),
                (dlg, convParam) => dlg.QueryForm(convParam),
                convParam => (bool) ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_ThermalTransforms_KineticsIsoThermalTransformation_GetResultsForQueryForm(convParam),
                ConvParam);
        }
    }
}
