/*
 * Implements the request-handling side of the test service and the four collaborator services it
 * holds. HandleRequest forwards to HandleRequestInvoke. That method drops any request whose
 * Facility is not "TestService" or "CurrentTest", then runs a delegate through App.InvokeForUI
 * that branches on request.Command. Most commands read string arguments from request.Info and
 * change the current test: its sample fields, its segment values, its template type or its
 * checkboxes. The procedure-file command reads its path from InfoEx and writes segment data back
 * into InfoEx. Template creation and queue clearing choose between the scheduled and design lists
 * from InstrumentService.IsConnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RequestCenter;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercuryCommonTestService.Model
{
    public abstract partial class TestService : SelfService<ITestService>, ITestService, IRequestHandler
    {
        #region Itest Service Implementation

        /// <summary>
        /// Each assignment raises a change notification, even when the same instance is assigned
        /// again, because the setter does not compare values.
        /// </summary>
        public INotificationService NotificationService
        {
            get { return _notificationService; }
            set
            {
                _notificationService = value;
                RaisePropertyChanged("NotificationService");
            }
        }

        /// <summary>
        /// Supplies the connection state that decides scheduled versus design handling, the pan
        /// type list searched by SetProperties, and the instrument type used when a procedure file
        /// is read.
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }

        /// <summary>
        /// Keeps exactly one PropertyChanged subscription on whichever calibration service is
        /// current, so CalibrationServiceOnPropertyChanged only hears from the assigned instance.
        /// </summary>
        public ICalibrationService CalibrationService
        {
            get { return _calibrationService; }
            set
            {
                // The old instance is unhooked before the field is replaced; otherwise a service
                // that was swapped out would keep calling back into this object. Assigning the
                // same instance again unhooks it and then hooks it again, which still leaves a
                // single subscription.
                if (_calibrationService != null)
                {
                    _calibrationService.PropertyChanged -= CalibrationServiceOnPropertyChanged;
                }
                _calibrationService = value;
                // Assigning null leaves no subscription at all, and the notification is still
                // raised.
                if (value != null)
                {
                    _calibrationService.PropertyChanged += CalibrationServiceOnPropertyChanged;
                }
                RaisePropertyChanged("CalibrationService");
            }
        }

        /// <summary>
        /// Like the other service properties, a change notification is raised on every assignment.
        /// </summary>
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set
            {
                _applicationService = value;
                RaisePropertyChanged("ApplicationService");
            }
        }

        #endregion

        #region IRequestHandler Implementation

        /// <summary>
        /// Returns false at once for a foreign facility, and Facility must not be null because
        /// Equals is called on it. The result is true only for loading, queue clearing, template
        /// creation, append, insert and checkbox commands. SetSegmentProperties, SetProperties,
        /// LodProcedureEx and unknown commands leave it false. Because the flag is captured by the
        /// delegate, the returned value only reflects what the delegate set once it has run.
        /// </summary>
        bool HandleRequestInvoke(IRequest request)
        {
            // Written only inside the delegate below.
            bool handled = false;
            //check if QIP is right for us
            if (!request.Facility.Equals("TestService") && !request.Facility.Equals("CurrentTest"))
                return false;

            // The command handling runs inside this delegate, so every read and write of Current,
            // the filters and the segments happens within it.
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                // Translates request tokens into the symbols that heat-flow abort segments store.
                // DSC_ISO looks up "units" and "direction" here, for example "MW" becomes "mW" and
                // "GREATER" becomes ">". A token missing from this table makes the Dictionary
                // indexer throw KeyNotFoundException.
                var expressions = new Dictionary<string, string>
                {
                    {"GREATER", ">"},
                    {"LESS", "<"},
                    {"MW", "mW"},
                    {"WG","W/g"},
                };
                // Commands are matched with exact, case-sensitive string comparison. Each case
                // reads only the keys it needs, and the Info indexer lookups expect those keys to
                // be present.
                switch (request.Command)
                {
                    // Changes one named parameter of one segment of the current test's procedure.
                    // It does nothing when there is no current test.
                    case "SetSegmentProperties":
                        if (Current == null)
                            break;

                        // The edit is bracketed by BeginEdit and ApplyEdit. ApplyEdit still runs
                        // when the casts or the index in between throw.
                        Current.BeginEdit();
                        try
                        {
                            // These are unboxing casts. "index" must hold a boxed int and "value"
                            // a boxed double. A boxed float or long throws InvalidCastException,
                            // which then propagates out of the delegate after the finally block
                            // has run.
                            var index = (int)(request.InfoEx["index"]);
                            var name = request.InfoEx["name"] as string;
                            // The number is stored as text through double.ToString. For example,
                            // 10.0 becomes "10" and 2.5 becomes "2.5", using the current culture's
                            // decimal separator.
                            var val = ((double)(request.InfoEx["value"])).ToString();
                            // The segment is picked by position and the parameter by name. An
                            // index outside the segment list throws before any value is written.
                            Current.Procedure.Segments[index][name] = val;
                        }
                        finally
                        {
                            Current.ApplyEdit();
                        }


                        break;

                    // Copies whichever of the known sample and test fields are present in Info
                    // onto the current test. Absent keys leave those fields unchanged.
                    case "SetProperties":
                        {
                            if (Current == null)
                                break;
                            // One variable is reused for every TryGetValue, so after each call it
                            // only holds that key's value.
                            string value = "";
                            if (request.Info.TryGetValue("SAMPLE_NAME", out value))
                            {
                                Current.SampleName = value;
                            }
                            if (request.Info.TryGetValue("TEST_OPERATOR", out value))
                            {
                                Current.Operator = value;
                            }
                            if (request.Info.TryGetValue("TEST_PROJECT", out value))
                            {
                                Current.Project = value;
                            }
                            if (request.Info.TryGetValue("TEST_NOTES", out value))
                            {
                                Current.Comments = value;
                            }
                            if (request.Info.TryGetValue("SAMPLE_PAN_NUMBER", out value))
                            {
                                // The pan number is parsed as a float and then truncated toward
                                // zero, so "3.7" gives 3 and "-2.5" gives -2. Text that does not
                                // parse throws FormatException.
                                Current.SamplePanNumber = (int)float.Parse(value);
                            }
                            if (request.Info.TryGetValue("SAMPLE_MASS", out value))
                            {
                                Current.SamplePan.SampleMass.Value = value;
                            }
                            if (request.Info.TryGetValue("SAMPLE_PAN_MASS", out value))
                            {
                                Current.SamplePan.PanMass.Value = value;
                            }
                            if (request.Info.TryGetValue("SAMPLE_PAN_TYPE", out value))
                            {
                                // The pan type is matched on its user description. When nothing
                                // matches, FirstOrDefault yields null and the selected pan type is
                                // cleared.
                                Current.SelectedPanType = InstrumentService.PanTypesList.FirstOrDefault(x => x.UserDescription == value);

                            }
                            if (request.Info.TryGetValue("STANDARD", out value))
                            {
                                // The standard is found by user name in TemperatureStandardList.
                                // An unknown name sets Standard to null.
                                Current.Standard = TemperatureStandardList.FirstOrDefault(x => x.UserName == value);
                            }
                            break;
                        }
                    // Opens a procedure file and reports its segments back through request.InfoEx.
                    // The file path comes from InfoEx["filePath"]. On success the request carries
                    // segmentCount, segment_names and segments_list, so the caller reads the
                    // results from the same request object.
                    case "LodProcedureEx":
                        // These starting values are replaced by the values read from the file once
                        // the header has been read.
                        var instType = this.InstrumentService.GetInstrumentType;
                        var model = MercuryInstrumentModels.QDSCunknown;
                        {
                            try
                            {
                                var filepath = request.InfoEx["filePath"] as string;
                                // File.Exists returns false for a null or missing path. That break
                                // leaves the switch and adds no result keys.
                                if (!File.Exists(filepath))
                                {
                                    break;
                                }
                                // The reader is sequential, so the header fields must be read in
                                // the exact order the file stores them: version, then instrument
                                // type, then model, then the procedure body. The using block
                                // closes the file even when a break or an exception leaves early.
                                using (var reader = new BinaryReader(File.Open(filepath, FileMode.Open, FileAccess.Read)))
                                {
                                    // The version read here selects both the deserializing
                                    // procedure and the conversion further down.
                                    var fileVersion = ReadProcedureFileVersion(reader);
                                    instType = (MercuryInstrumentTypes)reader.ReadInt32();
                                    model = (MercuryInstrumentModels)reader.ReadInt32();
                                    // The deserialization target is chosen from the connected
                                    // instrument's type together with the model and version taken
                                    // from the file.
                                    var procFlashUse = this.GetProcedureForDeserializingProcedureFile(this.InstrumentService.GetInstrumentType, model, fileVersion);

                                    // Without a procedure to read into, an error is logged with
                                    // the localized instrument type and the rest of the file is
                                    // left unread.
                                    if (procFlashUse == null)
                                    {
                                        NotificationService.LogErrorMessage(1181, string.Format(ThermalResources.Properties.Resources.FailedToLoadInstrumentProcedure, InstrumentService.GetLocalizedInstrumentType(InstrumentService.GetInstrumentType)));
                                        break;
                                    }

                                    // Fills procFlashUse from the remaining bytes of the stream.
                                    CalroVex.MercuryDeviceSupport.MercuryInstrumentItemBinaryReader.ReadFromBinary(procFlashUse, reader);

                                    // Converts the file-form procedure into the instrument form,
                                    // using the instrument type that was read from the file
                                    // header.
                                    IMercuryProcedure procInstrUse = ConvertProcedureFileProcedureToInstrumentProcedure(instType, procFlashUse, fileVersion);

                                    // The result keys are written before the loop. If a later step
                                    // throws, the caller can find a segment count alongside lists
                                    // that are only partly filled.
                                    request.InfoEx["segmentCount"] = procInstrUse.Count;
                                    request.InfoEx["segment_names"] = new List<string>();
                                    request.InfoEx["segments_list"] = new List<Dictionary<string, string>>();
                                    var rs = request.InfoEx["segments_list"] as List<Dictionary<string, string>>;
                                    var nameList = request.InfoEx["segment_names"] as List<string>;
                                    // Both lists grow in step, so the names and the parameter
                                    // dictionaries share the same indexes. For example, a
                                    // three-segment procedure yields three names and three
                                    // dictionaries, and the name at position 1 belongs to the
                                    // dictionary at position 1.
                                    foreach (var seg in procInstrUse)
                                    {
                                        nameList.Add((seg as InstrumentItemBase).UserName);
                                        rs.Add(new Dictionary<string, string>());
                                        // The new dictionary is reached through Last because it
                                        // was the one just added. Each parameter name is stored
                                        // under itself.
                                        foreach (var p in seg.Parms)
                                        {
                                            rs.Last()[p] = p;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure during reading is written to the console and
                                // swallowed, so the request still returns false and keeps whatever
                                // keys were already written.
                                Console.WriteLine(ex);
                            }
                        }
                        break;
                    // Hands the file path from Info to LoadProcedureAndCreateTest and reports the
                    // request as handled. A missing "filePath" key fails in the Info lookup before
                    // that call.
                    case "LoadProcedure":
                        {
                            LoadProcedureAndCreateTest(request.Info["filePath"]);
                            handled = true;
                        }
                        break;
                    case "ClearExperimentQueue":
                        {
                            // Selects the scheduled list while the instrument is connected and the
                            // design list otherwise. The choice is made before DeleteAll runs.
                            FilterType = Enums.FilterType.Scheduled;
                            if (!InstrumentService.IsConnected)
                                FilterType = Enums.FilterType.Design;
                            DeleteAll();
                            handled = true;
                            break;
                        }
                    case "CreateTestFromTemplate":
                        {
                            // The same connected-or-design choice as above, applied to Filter
                            // instead of FilterType, is made before Create adds the new test.
                            Filter = ScheduledFilter;

                            if (!InstrumentService.IsConnected)
                                Filter = DesignFilter;
                            // Every template branch below writes into Current and _current
                            // straight after this call, so Create is expected to leave a current
                            // test in place.
                            Create();
                            // Each branch sets TestType first and then writes Info strings into
                            // segments at fixed positions, which relies on the segment layout that
                            // test type produces. An `as` cast that meets a segment of another
                            // type yields null, and the following assignment throws
                            // NullReferenceException. An unrecognized template_type changes
                            // nothing here, yet the request is still reported as handled.
                            switch (request.Info["template_type"])
                            {
                                // The code relies on an Equilibrate segment at index 1 and an
                                // isothermal segment at index 2.
                                case "DSC_CELL_COND":
                                    Current.TestType = MercuryProcedureType.StandardCellConditioning;
                                    ((_current.Procedure.Segments[1] as EquilibrateSegment)).Value = request.Info["temp"];
                                    ((_current.Procedure.Segments[2] as IsoThermalSegment)).Value = request.Info["time"];
                                    break;
                                // Writes the lower temperature at 0, the rate and upper
                                // temperature into the ramp at 3, and the cycle count into the
                                // repeat at 6. The segments in between are left untouched.
                                case "DSC_CYCLIC":
                                    Current.TestType = MercuryProcedureType.StandardCyclic;
                                    ((_current.Procedure.Segments[0] as EquilibrateSegment)).Value = request.Info["lowerTemp"];
                                    ((_current.Procedure.Segments[3] as RampSegment)).Value = request.Info["rate"];
                                    ((_current.Procedure.Segments[3] as RampSegment)).Value2 = request.Info["upperTemp"];
                                    ((_current.Procedure.Segments[6] as RepeatSegment)).Value2 = request.Info["cycles"];
                                    break;
                                case "DSC_HCH":
                                    Current.TestType = MercuryProcedureType.StandardHeatCoolHeat;
                                    // "useCurrentTemp" either holds the word "current" or a start
                                    // temperature. With a temperature, CheckBox1 is cleared and
                                    // the code expects an Equilibrate segment at 0 with the three
                                    // ramps at 1 to 3. With "current" the ramps sit at 0 to 2, one
                                    // position earlier. The first and last ramps both take the
                                    // heating rate and the upper temperature.
                                    if (!request.Info["useCurrentTemp"].Equals("current"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = false;
                                        ((_current.Procedure.Segments[0] as EquilibrateSegment)).Value = request.Info["useCurrentTemp"];
                                        ((_current.Procedure.Segments[1] as RampSegment)).Value = request.Info["heatingRate"];
                                        ((_current.Procedure.Segments[1] as RampSegment)).Value2 = request.Info["upperTemp"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value = request.Info["coolingRate"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value2 = request.Info["lowerTemp"];
                                        ((_current.Procedure.Segments[3] as RampSegment)).Value = request.Info["heatingRate"];
                                        ((_current.Procedure.Segments[3] as RampSegment)).Value2 = request.Info["upperTemp"];
                                    }
                                    else
                                    {
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value = request.Info["heatingRate"];
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value2 = request.Info["upperTemp"];
                                        ((_current.Procedure.Segments[1] as RampSegment)).Value = request.Info["coolingRate"];
                                        ((_current.Procedure.Segments[1] as RampSegment)).Value2 = request.Info["lowerTemp"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value = request.Info["heatingRate"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value2 = request.Info["upperTemp"];
                                    }
                                    break;
                                // The two checkbox flags are set from "switchGas" and
                                // "endExperimentWhen" before segments are located. The Equilibrate
                                // segment is taken as the first segment and the isothermal one as
                                // the last.
                                case "DSC_ISO":
                                    Current.TestType = MercuryProcedureType.StandardIsothermal;
                                    (Current as ITestTemplateSupport).CheckBox1 = request.Info["switchGas"].Equals("TRUE");
                                    (Current as ITestTemplateSupport).CheckBox2 = request.Info["endExperimentWhen"].Equals("TRUE");
                                    ((_current.Procedure.Segments.First() as EquilibrateSegment)).Value = request.Info["startTemp"];
                                    ((_current.Procedure.Segments.Last() as IsoThermalSegment)).Value = request.Info["isoTime"];
                                    // The heat-flow abort segment sits one position later when gas
                                    // switching is on. For example, with switchGas and
                                    // endExperimentWhen both "TRUE", idx is 2 and segment 2
                                    // receives the mapped units, the mapped direction and the raw
                                    // value. With endExperimentWhen set to anything else, no abort
                                    // segment is written.
                                    var idx = 1;
                                    if (request.Info["switchGas"].Equals("TRUE"))
                                    {
                                        idx = 2;
                                    }
                                    if (request.Info["endExperimentWhen"].Equals("TRUE"))
                                    {
                                        ((_current.Procedure.Segments[idx] as AbortSegmentHeatFlow)).Value = expressions[request.Info["units"]];
                                        ((_current.Procedure.Segments[idx] as AbortSegmentHeatFlow)).Value2 = expressions[request.Info["direction"]];
                                        ((_current.Procedure.Segments[idx] as AbortSegmentHeatFlow)).Value3 = request.Info["value"];
                                    }
                                    break;
                                case "DSC_RAMP":
                                    Current.TestType = MercuryProcedureType.StandardRamp;
                                    // A temperature in "useCurrentTemp" clears CheckBox1 and is
                                    // written to the first segment. With "current", the first
                                    // segment is not touched. In both cases the last segment is
                                    // the ramp that receives the heating rate and final
                                    // temperature.
                                    if (!request.Info["useCurrentTemp"].Equals("current"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = false;
                                        ((_current.Procedure.Segments.First() as EquilibrateSegment)).Value = request.Info["useCurrentTemp"];
                                    }
                                    ((_current.Procedure.Segments.Last() as RampSegment)).Value = request.Info["heatingRate"];
                                    ((_current.Procedure.Segments.Last() as RampSegment)).Value2 = request.Info["finalTemp"];
                                    break;
                                case "DSC_TEMP":
                                case "DSC_VERIFY_CELL_CONST":
                                case "DSC_VERIFY_TEMP":
                                    // All three verification and calibration templates share the
                                    // KCell temperature standard and one segment layout; only the
                                    // TestType differs.
                                    _current.Standard = new MercuryTemperatureKCellStandard() { Standard = DefaultStandardsEnum.MercuryKCell };
                                    switch (request.Info["template_type"])
                                    {

                                        case "DSC_VERIFY_CELL_CONST":
                                            Current.TestType = global::CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.DscCalibrationCpCellk;
                                            break;
                                        case "DSC_VERIFY_TEMP":
                                            Current.TestType = global::CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.StandardVerifyTemperature;
                                            break;
                                        case "DSC_TEMP":
                                            Current.TestType = MercuryProcedureType.CalibrationTemperature;
                                            break;

                                    }
                                    // dex tracks where the optional isothermal segment sits, and
                                    // the ramp always follows at dex + 1. Traced cases: premelt
                                    // with iso gives equilibrate 1, iso 2, ramp 3. Premelt without
                                    // iso gives ramp 2. No premelt with iso gives equilibrate 0,
                                    // iso 1, ramp 2. No premelt and no iso gives ramp 1.
                                    var dex = 0;
                                    // Premelt sets CheckBox1 and moves the Equilibrate segment
                                    // from index 0 to index 1.
                                    if (request.Info["premelt"].Equals("premelt"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = true;
                                        ((_current.Procedure.Segments[1] as EquilibrateSegment)).Value = request.Info["equilibrate"];
                                        dex = 2;
                                    }
                                    else
                                    {
                                        ((_current.Procedure.Segments[0] as EquilibrateSegment)).Value = request.Info["equilibrate"];
                                        dex = 1;
                                    }
                                    // Any value other than the exact text "no iso" is taken as the
                                    // isothermal setting and sets CheckBox2.
                                    if (!request.Info["insertIso"].Equals("no iso"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox2 = true;
                                        ((_current.Procedure.Segments[dex] as IsoThermalSegment)).Value = request.Info["insertIso"];
                                    }
                                    else
                                    {
                                        // Without the isothermal segment the ramp moves back one
                                        // position, so dex is lowered before the ramp is written
                                        // at dex + 1.
                                        dex--;
                                    }
                                    ((_current.Procedure.Segments[dex + 1] as RampSegment)).Value = request.Info["rampRate"];
                                    ((_current.Procedure.Segments[dex + 1] as RampSegment)).Value2 = request.Info["finalTemp"];
                                    break;

                                // The same "isoTime" value is written to both isothermal segments,
                                // at 1 and 3, on either side of the ramp at 2.
                                case "DSC_VERIFY_HEAT_FLOW":
                                    Current.TestType = MercuryProcedureType.DscLinFlowCal;
                                    ((_current.Procedure.Segments[0] as EquilibrateSegment)).Value = request.Info["lowerTemp"];
                                    ((_current.Procedure.Segments[1] as IsoThermalSegment)).Value = request.Info["isoTime"];
                                    ((_current.Procedure.Segments[2] as RampSegment)).Value = request.Info["rampRate"];
                                    ((_current.Procedure.Segments[2] as RampSegment)).Value2 = request.Info["upperTemp"];
                                    ((_current.Procedure.Segments[3] as IsoThermalSegment)).Value = request.Info["isoTime"];
                                    break;
                                // The modulation amplitude and period go to segment 2, and the
                                // ramp settings go to segment 5.
                                case "DSC_M_CONVENTIONAL":
                                    Current.TestType = MercuryProcedureType.ModulatedConventional;
                                    ((_current.Procedure.Segments[1] as EquilibrateSegment)).Value = request.Info["startTemp"];
                                    ((_current.Procedure.Segments[2] as ModulateTemperatureSegment)).Value = request.Info["amplitude"];
                                    ((_current.Procedure.Segments[2] as ModulateTemperatureSegment)).Value2 = request.Info["period"];
                                    ((_current.Procedure.Segments[5] as RampSegment)).Value = request.Info["rampRate"];
                                    ((_current.Procedure.Segments[5] as RampSegment)).Value2 = request.Info["finalTime"];
                                    break;
                                // Same positions as the conventional modulated template, but only
                                // the period is written to the modulation segment; its amplitude
                                // keeps the value it already has.
                                case "DSC_M_HEAT_ONLY":
                                    Current.TestType = MercuryProcedureType.ModulatedHeatOnly;
                                    ((_current.Procedure.Segments[1] as EquilibrateSegment)).Value = request.Info["startTemp"];
                                    ((_current.Procedure.Segments[2] as ModulateTemperatureSegment)).Value2 = request.Info["period"];
                                    ((_current.Procedure.Segments[5] as RampSegment)).Value = request.Info["rampRate"];
                                    ((_current.Procedure.Segments[5] as RampSegment)).Value2 = request.Info["finalTime"];
                                    break;
                                case "DSC_M_Q_ISO":
                                    Current.TestType = MercuryProcedureType.ModulatedQuasiIsothermal;
                                    // Any exception from a missing key or a mismatched segment is
                                    // swallowed. Values written before the failure stay in place,
                                    // and the request is still reported as handled.
                                    try
                                    {
                                        ((_current.Procedure.Segments[1] as EquilibrateSegment)).Value = request.Info["isoTemp"];
                                        ((_current.Procedure.Segments[2] as ModulateTemperatureSegment)).Value = request.Info["amplitude"];
                                        ((_current.Procedure.Segments[2] as ModulateTemperatureSegment)).Value2 = request.Info["period"];
                                        ((_current.Procedure.Segments[5] as IsoThermalSegment)).Value = request.Info["isoTime"];
                                        ((_current.Procedure.Segments[7] as IncrementSegment)).Value = request.Info["tempIncrement"];
                                        ((_current.Procedure.Segments[8] as RepeatSegment)).Value2 = request.Info["numIncrement"];
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    break;
                                // Only the test type is set; no segment values are taken from the
                                // request.
                                case "TGA_VERIFY_TEMP":
                                    Current.TestType = MercuryProcedureType.StandardVerifyCurie;
                                    break;
                                // the following are TGA only support
                                case "TGA_HEAT_HOLD":
                                    Current.TestType = MercuryProcedureType.StandardHeatHold;
                                    // With "with", CheckBox1 is set and a weight abort segment is
                                    // expected at 1, which pushes the isothermal segment to 2. Any
                                    // other value leaves the isothermal segment at 1.
                                    if (request.Info["endExperiment"].Equals("with"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = true;
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value2 = request.Info["isoTemp"];
                                        // "TOTAL" selects total weight change and any other units
                                        // value selects weight change rate. "value" is written to
                                        // the same field in both cases.
                                        if (request.Info["units"].Equals("TOTAL"))
                                        {
                                            ((_current.Procedure.Segments[1] as AbortSegmentWeight)).TemplateSelection = AbortSegmentWeight.WeightTemplateComboSelection.TotalWeightChange;
                                            ((_current.Procedure.Segments[1] as AbortSegmentWeight)).Value3 = request.Info["value"];
                                        }
                                        else
                                        {
                                            ((_current.Procedure.Segments[1] as AbortSegmentWeight)).TemplateSelection = AbortSegmentWeight.WeightTemplateComboSelection.WeightChangeRate;
                                            ((_current.Procedure.Segments[1] as AbortSegmentWeight)).Value3 = request.Info["value"];
                                        }
                                        ((_current.Procedure.Segments[2] as IsoThermalSegment)).Value = request.Info["isoTime"];

                                    }
                                    else
                                    {
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value2 = request.Info["isoTemp"];
                                        ((_current.Procedure.Segments[1] as IsoThermalSegment)).Value = request.Info["isoTime"];
                                    }
                                    break;
                                case "TGA_RAMP":
                                    Current.TestType = MercuryProcedureType.StandardTGRamp;
                                    // With "yes", CheckBox1 is set, the first ramp runs up to the
                                    // "at" temperature and the ramp at 2 continues to the final
                                    // temperature. Segment 1 is not written here. Otherwise a
                                    // single ramp at 0 runs to the final temperature.
                                    if (request.Info["switchGas"].Equals("yes"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = true;
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value2 = request.Info["at"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[2] as RampSegment)).Value2 = request.Info["finalTemp"];
                                    }
                                    else
                                    {
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as RampSegment)).Value2 = request.Info["finalTemp"];
                                    }
                                    break;
                                // The two weight abort segments at 0 and 2 receive fixed strings
                                // in Value and Value2, while their Value3 takes the entry and exit
                                // values from the request. The repeat-until segment at 4 reuses
                                // the final temperature.
                                case "TGA_ISO":
                                    Current.TestType = MercuryProcedureType.TgaIso;
                                    ((_current.Procedure.Segments[0] as AbortSegmentWeight)).Value = "1";
                                    ((_current.Procedure.Segments[0] as AbortSegmentWeight)).Value2 = "0";
                                    ((_current.Procedure.Segments[0] as AbortSegmentWeight)).Value3 = request.Info["enterIso"];
                                    ((_current.Procedure.Segments[1] as RampSegment)).Value = request.Info["heatRate"];
                                    ((_current.Procedure.Segments[1] as RampSegment)).Value2 = request.Info["finalTemp"];
                                    ((_current.Procedure.Segments[2] as AbortSegmentWeight)).Value = "1";
                                    ((_current.Procedure.Segments[2] as AbortSegmentWeight)).Value2 = "1";
                                    ((_current.Procedure.Segments[2] as AbortSegmentWeight)).Value3 = request.Info["exitIso"];
                                    ((_current.Procedure.Segments[4] as RepeatUntilSegment)).Value = "1";
                                    ((_current.Procedure.Segments[4] as RepeatUntilSegment)).Value2 = request.Info["finalTemp"];
                                    break;
                                // The Info key must be spelled "sensitivety" exactly as written
                                // here, in this and the other HiRes branches, or the lookup fails.
                                case "HI_RES_REACTION_RATE":
                                    Current.TestType = MercuryProcedureType.HiResConstantReactionRate;
                                    ((_current.Procedure.Segments[0] as HiResSegment)).Value = request.Info["heatRate"];
                                    ((_current.Procedure.Segments[0] as HiResSegment)).Value2 = request.Info["finalTemp"];
                                    ((_current.Procedure.Segments[0] as HiResSegment)).Value3 = request.Info["resolution"];
                                    ((_current.Procedure.Segments[0] as HiResSegment)).Value4 = request.Info["sensitivety"];
                                    break;
                                case "HI_RES_DYNAMIC":
                                    Current.TestType = MercuryProcedureType.HiResDynamic;
                                    // Follows the same split as TGA_RAMP, with HiRes segments
                                    // instead of ramps. Resolution and sensitivity are copied into
                                    // both HiRes segments when gas switching is on.
                                    if (request.Info["switchGas"].Equals("yes"))
                                    {
                                        (Current as ITestTemplateSupport).CheckBox1 = true;
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value2 = request.Info["at"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value3 = request.Info["resolution"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value4 = request.Info["sensitivety"];
                                        ((_current.Procedure.Segments[2] as HiResSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[2] as HiResSegment)).Value2 = request.Info["finalTemp"];
                                        ((_current.Procedure.Segments[2] as HiResSegment)).Value3 = request.Info["resolution"];
                                        ((_current.Procedure.Segments[2] as HiResSegment)).Value4 = request.Info["sensitivety"];
                                    }
                                    else
                                    {
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value = request.Info["heatRate"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value2 = request.Info["finalTemp"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value3 = request.Info["resolution"];
                                        ((_current.Procedure.Segments[0] as HiResSegment)).Value4 = request.Info["sensitivety"];
                                    }
                                    break;
                                // A modulation segment at 0 is followed by a plain ramp at 1.
                                case "STANDARD_MODULATION":
                                    Current.TestType = MercuryProcedureType.ModulatedStandard;
                                    ((_current.Procedure.Segments[0] as ModulateTemperatureSegment)).Value = request.Info["modAmplitude"];
                                    ((_current.Procedure.Segments[0] as ModulateTemperatureSegment)).Value2 = request.Info["modPeriod"];
                                    ((_current.Procedure.Segments[1] as RampSegment)).Value = request.Info["heatRate"];
                                    ((_current.Procedure.Segments[1] as RampSegment)).Value2 = request.Info["finalTemp"];
                                    break;
                                // The same layout as STANDARD_MODULATION, except that segment 1 is
                                // a HiRes segment and also takes resolution and sensitivity.
                                case "HI_RES_MODULATION":
                                    Current.TestType = MercuryProcedureType.ModulatedHiRes;
                                    ((_current.Procedure.Segments[0] as ModulateTemperatureSegment)).Value = request.Info["modAmplitude"];
                                    ((_current.Procedure.Segments[0] as ModulateTemperatureSegment)).Value2 = request.Info["modPeriod"];
                                    ((_current.Procedure.Segments[1] as HiResSegment)).Value = request.Info["heatRate"];
                                    ((_current.Procedure.Segments[1] as HiResSegment)).Value2 = request.Info["finalTemp"];
                                    ((_current.Procedure.Segments[1] as HiResSegment)).Value3 = request.Info["resolution"];
                                    ((_current.Procedure.Segments[1] as HiResSegment)).Value4 = request.Info["sensitivety"];
                                    break;

                            }
                            // Set after the template switch whatever branch ran, including none.
                            handled = true;
                        }
                        break;
                    case "OnAppend":
                        {
                            // Called with a null argument, so OnAppend must not depend on its
                            // parameter for this request.
                            OnAppend(null);
                            handled = true;
                        }
                        break;
                    case "OnInsert":
                        {
                            // Also passes null, the same as the append command.
                            OnInsert(null);
                            handled = true;
                        }
                        break;
                    case "SetCheckbox3":
                        {
                            // Only the exact strings "TRUE" and "FALSE" change the flag. Any other
                            // disposition leaves it unchanged, yet the request is still reported
                            // as handled. If Current does not implement ITestTemplateSupport, the
                            // `as` cast yields null and the assignment throws.
                            switch (request.Info["disposition"])
                            {
                                case "TRUE":
                                    (Current as ITestTemplateSupport).CheckBox3 = true;
                                    break;
                                case "FALSE":
                                    (Current as ITestTemplateSupport).CheckBox3 = false;
                                    break;
                            }
                            handled = true;
                        }
                        break;
                    case "SetCheckbox2":
                        {
                            // Same TRUE/FALSE rule as SetCheckbox3, applied to CheckBox2.
                            switch (request.Info["disposition"])
                            {
                                case "TRUE":
                                    (Current as ITestTemplateSupport).CheckBox2 = true;
                                    break;
                                case "FALSE":
                                    (Current as ITestTemplateSupport).CheckBox2 = false;
                                    break;
                            }
                            handled = true;
                        }
                        break;
                    case "SetCheckbox1":
                        {
                            // Same TRUE/FALSE rule as SetCheckbox3, applied to CheckBox1.
                            switch (request.Info["disposition"])
                            {
                                case "TRUE":
                                    (Current as ITestTemplateSupport).CheckBox1 = true;
                                    break;
                                case "FALSE":
                                    (Current as ITestTemplateSupport).CheckBox1 = false;
                                    break;
                            }
                            handled = true;
                            break;
                        }
                    // Commands not listed above leave handled false, even when the facility
                    // matched.
                    default:
                        {
                            break;
                        }
                }

            }));

            // Returns the flag as last set by the delegate.
            return handled;
        }
        /// <summary>
        /// Public entry point for IRequestHandler. Being virtual, a derived test service can
        /// override it and still reach the shared handling through the base call.
        /// </summary>
        public virtual bool HandleRequest(IRequest request)
        {
            return HandleRequestInvoke(request);
        }
        #endregion // IRequestHandler Implementation

        #region ITestServiceTriosPluginDelegate Implementation ST-109

        /// <summary>
        /// Unlike the service properties above, this plain auto-property raises no change
        /// notification when assigned.
        /// </summary>
        public ITestServiceTriosPluginDelegate TriosPluginDelegate { get; set; }

        #endregion //ITestServiceTriosPluginDelegate Implementation ST-109
    }
}
