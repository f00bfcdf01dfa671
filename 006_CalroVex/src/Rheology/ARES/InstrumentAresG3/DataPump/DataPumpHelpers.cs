/*
 * Builds the local and instrument-side data file paths for the data pump, exposes the SSH
 * connection settings, and names orthogonal-oscillation zones. Local files live under an
 * AresDataCache folder in the user temp directory, in a subfolder named for the instrument serial
 * number. Each local path builder first makes sure that folder exists. OrthognalZoneNamer maps
 * ramp types to oscillation subtype names and picks a rotation or 2D label for the zone title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using R=CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources;
using D=CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using OrthogonalOscType = CalroVex.CommonComponents.InstrumentAresG3.OrthogonalOscType;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    class DataPumpHelpers
    {
        #region Definitions

        const string DataDir = "AresDataCache";
        const string DataExt = "tdb";
        const ushort sshPort = 22;
        const string sshUsername = "root";
        const string sshPassword = "";

        #endregion Definitions

        #region Static Methods

        /// <summary>
        /// checkDataDir creates the serial-number subfolder, and with it AresDataCache itself, so
        /// the random file placed directly in AresDataCache has an existing directory.
        /// GetRandomFileName already carries an extension, and ChangeExtension replaces it with
        /// tdb.
        /// </summary>
        internal static string BuildTempFileName()
        {
            checkDataDir();
            string tempFile = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), DataDir, Path.GetRandomFileName()), DataExt);
            return tempFile;
        }

        /// <summary>
        /// Any channel other than One maps to the stream-two file.
        /// </summary>
        internal static string RemoteDataFile(D.DataChannel ch)
        {
            string remoteFile = ch == D.DataChannel.One ? "/media/mmcblk1p1/stream1Data.bin" : "/media/mmcblk1p1/stream2Data.bin";
            return remoteFile;
        }

        /// <summary>
        /// Unlike temp files, these names are fixed per channel and serial number, so every call
        /// returns the same path for a given instrument and channel.
        /// </summary>
        internal static string LocalDataFile(D.DataChannel ch)
        {
            checkDataDir();

            // Note: While its not hard to retrieve serial numbers from the TDBs, it seems easier 
            // to add a serial number sub-directory...
            string preName = ch == D.DataChannel.One ? "stream1Data" : "stream2Data";
            string localFile = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), DataDir, SerialNumber, preName), DataExt);
            return localFile;
        }

        internal static string SshUserName
        {
            get
            {
                return sshUsername;
            }
        }

        internal static string SshPassword
        {
            get
            {
                return sshPassword;
            }
        }

        internal static int SshPort
        {
            get
            {
                return sshPort;
            }
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders; the Exists check only
        /// skips the call when the folder is already there.
        /// </summary>
        private static void checkDataDir()
        {
            string localDataDir = Path.Combine(Path.GetTempPath(), DataDir, SerialNumber);
            if (!Directory.Exists(localDataDir))
                Directory.CreateDirectory(localDataDir);
        }

        /// <summary>
        /// The running application must implement IHasInstrument and have an instrument assigned;
        /// otherwise reading this property throws.
        /// </summary>
        private static string SerialNumber
        {
            get => (CalroVex.Utils.MainApp.App as IHasInstrument).Instrument.SerialNumber;
        }

        /// <summary>
        /// Produces "&lt;OSP name&gt; &lt;oscillation subtype&gt;/&lt;Rot or 2D&gt; -
        /// &lt;zoneIndex&gt;" from resource strings, reading rampType as an OrthogonalOscRampType
        /// value.
        /// </summary>
        internal static string OrthognalZoneNamer(ProcedureType procType, int rampType, int zoneIndex)
        {
            // A list of all the subtypes that are Primary-Rot
            List<OrthogonalOscRampType> PrimRotSubtypes = new List<OrthogonalOscRampType>
            {
                OrthogonalOscRampType.PrimRot_By_Temp,
                OrthogonalOscRampType.PrimRot_By_Strain,
                OrthogonalOscRampType.PreShear_By_Strain,
                OrthogonalOscRampType.PreShearTemp_By_Time,
                OrthogonalOscRampType.PrimRot_By_Time
            };

            OrthogonalOscRampType OspSubType = (OrthogonalOscRampType)rampType;
            string osc, sweep;
            // Each case pairs one sweep ramp type with one PrimRot or PreShear ramp type, and both
            // map to the same OrthogonalOscType subtype name.
            switch (OspSubType)
            {
                case OrthogonalOscRampType.SecondTempSweep:
                case OrthogonalOscRampType.PrimRot_By_Temp:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.OrthogonalOsc, (int)OrthogonalOscType.StrainTemp, false);
                    break;

                case OrthogonalOscRampType.ThirdSweep:
                case OrthogonalOscRampType.PrimRot_By_Strain:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.OrthogonalOsc, (int)OrthogonalOscType.PreShearStrainAmp, false);
                    break;

                case OrthogonalOscRampType.FourthSweep:
                case OrthogonalOscRampType.PreShear_By_Strain:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.OrthogonalOsc, (int)OrthogonalOscType.Frequency, false);
                    break;

                case OrthogonalOscRampType.SecondSweep:
                case OrthogonalOscRampType.PrimRot_By_Time:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.OrthogonalOsc, (int)OrthogonalOscType.FreqSweep, false);
                    break;

                case OrthogonalOscRampType.ThirdTempSweep:
                case OrthogonalOscRampType.PreShearTemp_By_Time:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.OrthogonalOsc, (int)OrthogonalOscType.PreShearTemp, false);
                    break;

                // Ramp types outside the listed pairs are looked up directly under procType, with
                // rampType as the subtype number.
                default:
                    osc = ProcedureFactoryGeneral.GetSubTypeNameStatic(procType, rampType, false);
                    break;
            }

            // Only the five types in PrimRotSubtypes get the rotation label. The sweep-named types
            // share a subtype name with them but get the 2D label.
            sweep = PrimRotSubtypes.Contains(OspSubType) ? R.OSPZoneName_Rot : R.OSPZoneName_2D;
            return string.Format("{0} {1}/{2} - {3}", R.OSPZoneName_OSP, osc, sweep, zoneIndex );
        }
        #endregion Static Methods
    }
}
