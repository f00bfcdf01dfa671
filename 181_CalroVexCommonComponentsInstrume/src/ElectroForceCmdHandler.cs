/*
 * Plugs ElectroForce behaviour into the application's menu command routing through one shared
 * instance. Menu tweaking hides and disables the geometry chunk and the home-tab procedure chunk
 * and claims them, leaving every other command unclaimed, while command handling claims nothing.
 */
using System;
using System.Diagnostics;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentElectroForce.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// ElectroForce command management.
    /// </summary>
    public class ElectroForceCmdHandler : ICmdConsumer
    {
        /// <summary>
        /// Created when the class is first used; the Instance getter always returns this same
        /// object.
        /// </summary>
        private static readonly ElectroForceCmdHandler _instance =
            new ElectroForceCmdHandler();

        public static ElectroForceCmdHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        #region ICmdConsumer Members

        /// <summary>
        /// Returns true only for the two chunk commands, after disabling and hiding them; any other
        /// MenuCmd leaves the item untouched and returns false.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool foundCommand = true;
            String mc = mi.MenuCmd;
            switch (mc)
            {
               case StdGeomCmds.GeometryChunk:
               case RheologyGeneral.RheologyCmdHome.HomeTabProcedureChunk:                    
                    mi.Enabled = false;
                    mi.Visible = false;
                    break;
                default:
                    foundCommand = false;
                    break;
            }

            return foundCommand;
        }

        /// <summary>
        /// Returns false for every menu command.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            String mc = mi.MenuCmd;
            bool foundCommand = false;

            if (foundCommand == true)
            {
                Trace.WriteLine("handled:" + mi.MenuCmd);
            }

            return foundCommand;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// True only when the active document is a results document whose Results object is a
        /// ResultsFileELF.
        /// </summary>
        private static bool IsElectroForceResults
        {
            get
            {
                IResultsDoc rd = (global::CalroVex.Utils.MainApp.App as IDocViewApp).ActiveDoc as IResultsDoc;
                return rd != null && rd.Results is ResultsFileELF;
            }
        }

        #endregion
    }
}
