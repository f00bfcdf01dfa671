/*
 * Runs the encoder mapping and impairments calibration in firmware and saves its results. Start
 * clears the tracked status, enables monitoring and subscribes to status changes; Update turns on
 * impairments analysis in the database and tells the DSP to run. When the status reaches Done, the
 * handler writes the encoder map file, and Commit then becomes available to stamp both calibration
 * dates and save. Close turns the analysis flag off, resets and stops monitoring.
 */
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;

using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.CalStatus;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public class MappingAndImpairments : CalDaemonBase
    {
        private const string ImpairmentsFileName = "/home/harmony/config/encoder_map.rad";

        private CalStatus currCalStatus;

        public MappingAndImpairments(ISuperTartDB superTart) : base(superTart) {}

        /// <summary>
        /// Run time in seconds; the tester waits this plus a 400 s margin.
        /// </summary>
        public int ExpectedRunTime => 900; 

        public override bool Start()
        {
            IsCalibrating = true;
            currCalStatus = None;
            MonitorCalibration(true);
            OnCalStatusChanged += MappingAndImpairments_OnCalStatusChanged;
            return true;
        }

        public void Update()
        {
            // The analysis flag is set before the DSP command so it is already on when the run
            // starts; Close sets it back to 0.
            tart.PushIntObject(IMPAIRMENTS_ANALYSIS, 1);
            SendDSPCalibrate(DSPCalMode.RunImpairments, 0, 0, 0, 0);
        }

        /// <summary>
        /// Only the most recent status counts, so a later change away from Done disables commit
        /// again.
        /// </summary>
        public override bool CanCommit => currCalStatus == Done;

        public override bool Close()
        {
            DebugNotify("MappingAndImpairments.Close()");
            OnCalStatusChanged -= MappingAndImpairments_OnCalStatusChanged;
            tart.PushIntObject(IMPAIRMENTS_ANALYSIS, 0);
            Reset();
            MonitorCalibration(false);
            IsCalibrating = false;
            return true;
        }

        public override bool Commit()
        {
            if (CanCommit)
            {
                // CalTocDef is switched so that the shared SetCalDate stamps two separate dates;
                // it is left set to the impairments date afterwards.
                CalTocDef = CAL_DATE_ENCODER_MAP;
                SetCalDate();

                CalTocDef = CAL_DATE_IMPAIRMENTS;
                SetCalDate();

                DoTDBSave();
            }
            return false;
        }

        public void LoadResults()
        {
            LoadSavedRadFile();
        }

        private void MappingAndImpairments_OnCalStatusChanged(CalStatus status)
        {
            DebugNotify($"MappingAndImpairments.OnCalStatusChanged: old: {currCalStatus} new: {status}");
            // A drop from Run straight to None is logged but still accepted as the new status.
            if (currCalStatus == Run && status == None)
            {
                DebugNotify("MappingAndImpairments_OnCalStatusChanged invalid transition");
            }

            currCalStatus = status;

            // Writing data to ares flash is only supported on the inidvidual file level, so we have to process each
            // downloaded file.
            if(currCalStatus == Done)
            {
                // The encoder map is written on every transition into Done.
                WriteRadFileEx(FileIdent.ENCODER_MAP, "ImpairmentsMapping");
            }

        }
    }
}
