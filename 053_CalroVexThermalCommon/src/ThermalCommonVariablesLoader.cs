/*
 * Loads the thermal scalar definitions and three variable files from this assembly's embedded
 * resources, then registers kinetics transformations according to licensed option keys. The
 * loading runs in the private constructor of the single static instance, so it happens once. When
 * the app supports keyed options, the instance subscribes to option changes so it can register
 * groups that were off at load time.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;

using CalroVex.Thermal.Common;
using System.Reflection;

using System.Windows.Forms;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.Utils;
using CalroVex.Common.Analysis;



namespace CalroVex.ThermalCommon
{
  /// <summary>
  /// Loads the thermal scalars and variables and registers the kinetics transformations
  /// that the licensed options allow.
  /// </summary>
  public sealed class ThermalCommonVariablesLoader
  {
    //clusters change the variables that are loaded, so we need a flag to do it more the once.
    static bool _kineticsTransformsAdded;
    /// <summary>
    /// These flags are set only after their group has been registered, and the option-change
    /// handler checks them before retrying.
    /// </summary>
    static bool _kineticsAdvancedTransformsAdded;

    /// <summary>
    /// These option keys are queried through IKeyedOptionsApp; the basic kinetics group also counts
    /// as enabled when the advanced key is on.
    /// </summary>
    private const long KineticsAnalysisOptionKey = 8L;
    private const long KineticsAdvancedAnalysisOptionKey = 65536L;

    /// <summary>
    /// Created by the static initializer, so the constructor's loading runs the first time this
    /// type is used.
    /// </summary>
    static readonly ThermalCommonVariablesLoader instance =
        new ThermalCommonVariablesLoader();

    private ThermalCommonVariablesLoader()
    {
      Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

      // The scalar definitions come from a manifest resource stream; the variable files below
      // resolve against the same assembly and resource namespace.
      System.IO.Stream stream = assembly.GetManifestResourceStream("CalroVex.Thermal.Common.ThermalCommon.ThermalScalars.xml");
      ScalarManager2.Instance.LoadFromResources(stream);
      VariablesManager.Instance.LoadVariables("ThermalVariables.xml",
        "ThermalCommon",
        assembly,
        "CalroVex.Thermal.Common.ThermalCommon");

      VariablesManager.Instance.LoadVariables("MercuryMDSCVariables.xml",
        "ThermalCommon",
        assembly,
        "CalroVex.Thermal.Common.ThermalCommon");

      VariablesManager.Instance.LoadVariables("MultiSampleVariables.xml",
        "ThermalCommon",
        assembly,
        "CalroVex.Thermal.Common.ThermalCommon");
      // Registers whatever options are already enabled at load; options enabled later arrive
      // through the event.
      AddKineticsTransformsIfNecessary();

      // Apps that do not implement IKeyedOptionsApp get no event, so their kinetics set stays as
      // it was at load.
      if (MainApp.App is IKeyedOptionsApp)
        (MainApp.App as IKeyedOptionsApp).KeyedOptionsChanged += ThermalVariablesLoader_KeyedOptionsChanged;

    }

    static public ThermalCommonVariablesLoader Instance
    {
      get
      {
        return instance;
      }
    }

    /// <summary>
    /// The body is empty on purpose: reaching it through Instance forces the one-time construction
    /// and its loading.
    /// </summary>
    public void EnsureLoaded()
    { }

		#region KineticsTransforms
		private bool IsKineticsEnabled
		{
			get {
				// An advanced licence implies basic kinetics. For example, if only the advanced
				// key is enabled, both groups register.
				if (IsAdvancedKineticsEnabled) return true;
				var app = MainApp.App as IKeyedOptionsApp;
				return app != null && app.IsOptionKeysEnabled(KineticsAnalysisOptionKey);
			}
		}
		private bool IsAdvancedKineticsEnabled
		{
			get
			{
				var app = MainApp.App as IKeyedOptionsApp;
				
				return app != null && app.IsOptionKeysEnabled(KineticsAdvancedAnalysisOptionKey);
			}
		}
		
		/// <summary>
		/// Handles the event when Licensee Keyed Options changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ThermalVariablesLoader_KeyedOptionsChanged(object sender, EventArgs e)
    {
			// Retries while either group is missing. The call re-evaluates both options, so each
			// enabled group registers on that call, including one already added before.
			if(!_kineticsTransformsAdded || !_kineticsAdvancedTransformsAdded) AddKineticsTransformsIfNecessary();
    }
		private void AddKineticsTransformsIfNecessary()
		{
			// The nine basic transformations register together, and the flag is set only after all
			// of them.
			if(IsKineticsEnabled)
			{
				AnalysisManager.Instance.RegisterTransformation(new ASTMKineticsTransformation());
				AnalysisManager.Instance.RegisterTransformation(new TGAKineticsIsoConvTransformation());        
				AnalysisManager.Instance.RegisterTransformation(new KineticsConversionTransformation());
				AnalysisManager.Instance.RegisterTransformation(new IsoConversionTransform());
				AnalysisManager.Instance.RegisterTransformation(new KineticsRateConstTransformation());
				AnalysisManager.Instance.RegisterTransformation(new KineticsIsoConversionTransformation());
				AnalysisManager.Instance.RegisterTransformation(new KineticsIsoThermalTransformation());
				AnalysisManager.Instance.RegisterTransformation(new TGAKineticsHeatingRateTransformation());
				AnalysisManager.Instance.RegisterTransformation(new IsoKineticsSetTransformation());
			
				_kineticsTransformsAdded = true;
			}
			
			// This check is independent of the basic block, so it runs whenever the advanced key
			// is enabled.
			if(IsAdvancedKineticsEnabled)
			{
				AnalysisManager.Instance.RegisterTransformation(new ModelFreeKineticsTransformation());
				_kineticsAdvancedTransformsAdded = true;
			}

		}
		#endregion KineticsTransforms
  }

}
