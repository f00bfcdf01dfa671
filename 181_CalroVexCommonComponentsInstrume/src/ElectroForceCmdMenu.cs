/*
 * Holds string constants naming the ElectroForce and Q800 geometry modes; the constructor does
 * nothing and instances carry no state.
 */
using System;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Helper class containing various context menu assets.
    /// </summary>
    public class ElectroForceCmdMenu
    {
        public ElectroForceCmdMenu()
        {
        }

        #region Geometry Modes

        public const String GeomModeElectroForce = "GeomModeElectroForce";
        public const String GeomModeQ800 = "GeomModeQ800";

        #endregion
    }
}
