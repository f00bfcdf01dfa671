/*
 * Switches the application between single-step and multi-step setup, then loads a procedure file
 * into the new view. Each method sends a setup menu command through the app's command handler. It
 * then checks the instrument's simple-step flag to confirm the switch took effect. Only then does
 * it pass the file to the active view, and only if that view supports loading.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using Utils;

    public class SwapProc
    {
        public static void ToSimpleStep(String procFile)
        {
            MenuItemWrapper mm = new MenuItemWrapper("FileSetupSingleStep");
            (MainApp.App as ICmdConsumer).HandleCmd(mm);
            if ((((MainApp.App as IHasInstrument).Instrument as ISimpleStepInstrument).IsSimpleStep))
            {
                IDocViewApp TARTUI = (MainApp.App as IDocViewApp);

                if (TARTUI.ActiveView is ISimpleStepProcedure)
                    (TARTUI.ActiveView as ISimpleStepProcedure).LoadProcedureFile(procFile);
            }
        }

        public static void FromSimpleStep(String procFile)
        {
            MenuItemWrapper mm = new MenuItemWrapper("FileSetupMultiStep");
            (MainApp.App as ICmdConsumer).HandleCmd(mm);
            if (!(((MainApp.App as IHasInstrument).Instrument as ISimpleStepInstrument).IsSimpleStep))
            {
                IDocViewApp TARTUI = (MainApp.App as IDocViewApp);

                // The file is not loaded if the active view is not an experiment tab loader.
                if (TARTUI.ActiveView is IExperimentTabLoader)
                    (TARTUI.ActiveView as IExperimentTabLoader).LoadProcedureFile(procFile);
        }

        }
    }

}
