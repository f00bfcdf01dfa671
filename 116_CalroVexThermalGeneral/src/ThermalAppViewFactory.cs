/*
 * Maps view type codes to the thermal application's tab controls and their default view settings.
 * CreateView builds the tab for a document from the type stored in its settings. The two
 * CreateViewSettings overloads produce matching default settings, one from a view type and one
 * from a stored object type id. Any type not listed yields null.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.ThermalGeneral
{
    public class ThermalAppViewFactory : IAppViewFactory
    {
        public virtual IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab tab = null;
            switch (settings.Type)
            {
                case (int)AppViewType.MethodEditor:

                    tab = new SyteRobleTab(document, settings);
                break;

                case (int)AppViewType.Experiment:

                    // An experiment view gets a UAExperimentTab only when the document is a
                    // results document whose sample is a SampleThermal with QS parameters. Every
                    // other experiment document, whether a results document or not, falls through
                    // to a ThermalRunTab.
                    if (document is IResultsDoc resultsDoc)
                    {
                        if (resultsDoc.Sample is SampleThermal sampleThermal &&
                            sampleThermal.ContainsQSParameters)
                        {
                            tab = new UAExperimentTab(document, settings);
                        }
                    }

                    if (tab == null)
                    {
                        tab = new ThermalRunTab(document, settings);
                    }

                break;

                case (int)AppViewType.InLineGraphEditor:

                    tab = new ThermalScheduleTab(document, settings);
                break;
            }

            return tab;
        }

        public virtual IAppViewSettings CreateViewSettings(CalroVex.Utils.AppViewType type)
        {
            IAppViewSettings settings = null;

            switch (type)
            {
                // Method editor settings are built from the active document, so they are only
                // created when the running app is an IDocViewApp; otherwise null is returned.
                case AppViewType.MethodEditor:
                    // OMT 18718
                    if (MainApp.App is IDocViewApp app)
                    {
                        settings = SyteRobleTab.CreateDefaultViewSettings(app.ActiveDoc, type);
                    }
                break;

                case AppViewType.Experiment:
                    settings = ThermalRunTab.CreateDefaultViewSettings();
                break;

                case AppViewType.InLineGraphEditor:
                    settings = ThermalScheduleTab.CreateDefaultViewSettings();
                break;
            }

            return settings;
        }

        /// <summary>
        /// Create default view setting object.
        /// </summary>
        /// <param name="objectTypeId">The FDSL object type ID used to search for the view type.</param>
        /// <returns>The default view setting object or null if the object type ID does not exist.</returns>
        public virtual IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings settings = null;

            switch (objectTypeId)
            {
                // 9216 is the same object type id that ThermalRunViewSettings writes in its
                // header, so a stored run view settings record maps back to a fresh
                // ThermalRunViewSettings.
                case 9216:
                    settings = ThermalRunTab.CreateDefaultViewSettings();
                break;

                case 13650:
                    settings = ParameterViewTab.CreateDefaultViewSettings();
                break;
            }

            return settings;
        }
    }
}
