using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Trios.DocTabs;

namespace Trios
{
	/// <summary>
	/// Creates the view tabs for the application.
	/// </summary>
	public class TriosAppViewFactory : IAppViewFactory
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TriosAppViewFactory()
		{
        }

        /// <summary>
        /// Set the instrument to use.
        /// </summary>
        public IInstrument Instrument { get; set; }

        /// <summary>
        /// Create a view tab for the given document, using the given settings.
        /// </summary>
        /// <param name="document">The document that will host the view, not <c>null</c>.</param>
        /// <param name="settings">The settings that the view will refer to, not <c>null</c>.</param>
        /// <returns>A view for the specified document.</returns>
        public IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
			IDocTab retVal = null;
			// View types without a tab class, such as Method, Spirometry and Composition, return
			// null.
			switch ((AppViewType) settings.Type)
			{
				// All is not a concrete view and gets no tab.
				case AppViewType.All:
					break;

				case AppViewType.Method:
					break;

				case AppViewType.Graph:
					retVal = new GraphTab(document, settings);
					break;

				case AppViewType.Sheet:
					retVal = new SpreadTab(document, settings);
 					break;

				case AppViewType.Spirometry:
					break;

				case AppViewType.Composition:
					break;

				case AppViewType.ExperimentDetails:
					retVal = new ExperimentTab(document, settings);
					break;

				case AppViewType.SimpleStep:
					retVal = new SimpleStepTab(document, settings);
					break;

				// The results log view type is shown with the results log tab.
				case AppViewType.ResultsLog:
					retVal = new ResultsLogTab(document, settings);
					break;

				case AppViewType.LegacyExperimentDetails:
					retVal = new LegacyExperimentDetailsDocTab(document, settings);
					break;

                case AppViewType.Report:
                    retVal = new ReportTab(document, settings);
                    break;

				case AppViewType.ScalarPool:
					retVal = new ScalarTab(document, settings);
					break;
            }

            return retVal;
		}

		/// <summary>
		/// Create a view settings object.
		/// </summary>
		/// <param name="type">The type of view to create a settings for.</param>
		/// <returns>The new <see cref="IAppViewSettings"/> or null if the view type is not supported.</returns>
		public IAppViewSettings CreateViewSettings(AppViewType type)
		{
			IAppViewSettings retVal = null;
			// Types not listed here, including ResultsLog, return null, so views of
			// those types cannot be added new through this method.
			switch (type)
			{
				case AppViewType.Graph:
					retVal = GraphTab.CreateDefaultViewSettings();
					break;

				case AppViewType.Sheet:
					retVal = SpreadTab.CreateDefaultViewSettings();
					break;

				case AppViewType.ExperimentDetails:
					retVal = ExperimentTab.CreateDefaultViewSettings();
					break;

				case AppViewType.SimpleStep:
					retVal = SimpleStepTab.CreateDefaultViewSettings();
					break;

				case AppViewType.Method:
					break;

				case AppViewType.LegacyExperimentDetails:
					retVal = LegacyExperimentDetailsDocTab.CreateDefaultViewSettings();
					break;

				case AppViewType.Report:
					retVal = ReportTab.CreateDefaultViewSettings();
					break;
            }

			return retVal;
		}

		/// <summary>
		/// Create a view settings object of the given type.
		/// </summary>
		/// <param name="objectTypeId">The objectType to create a settings for, from 
		/// <see cref="CalroVex.CommonComponents.General.FastSerialization.ObjectType"/>.</param>
		/// <returns>A new settings of the relevant type, null if not</returns>
		public IAppViewSettings CreateViewSettings(short objectTypeId)
		{
			IAppViewSettings retVal = null;
			switch (objectTypeId)
			{
				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.GraphViewSettings:
					retVal = GraphTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.SpreadsheetViewSettings:
					retVal = SpreadTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.ExperimentViewSettings:
					retVal = ExperimentTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.DynamicSpirometryViewSettings:
					retVal = SimpleStepTab.CreateDefaultViewSettings();
					break;

                // Universal method settings are recognised but produce no settings object.
                case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.UniversalMethodViewSettings:
                    break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.ScalarViewSettings:
					retVal = ScalarTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.ResultsLogViewSettings:
					retVal = ResultsLogTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.LegacyExperimentDetailsViewSettings:
					retVal = LegacyExperimentDetailsDocTab.CreateDefaultViewSettings();
					break;

				case (short)CalroVex.CommonComponents.General.FastSerialization.ObjectType.ReportViewSettings:
					retVal = ReportTab.CreateDefaultViewSettings();
					break;
			}
			// Unknown type ids return null, so the caller must handle an unreadable view type.
			return retVal;
		}
    }
}
