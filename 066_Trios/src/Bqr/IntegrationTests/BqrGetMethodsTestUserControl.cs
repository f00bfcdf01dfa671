/*
 * A test panel that lists stored methods, shows details on hover and, when a method is activated,
 * works out whether it can run on the installed geometry. Providers and factories are built once
 * in the constructor and shared by every handler. The button handler fills the list with name and
 * GUID pairs; hover and activate handlers read the GUID back from the second column and reload the
 * method. Activation checks the procedure file, reads gap values from the selected geometry,
 * validates the method geometry and, only if valid, checks calibration and temperature before
 * raising MethodSelected with the combined result.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Trios.Bqr.TouchscreenLink.Shared;
using Trios.Bqr.TouchscreenLink.Handlers.GetMethods;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Utils;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;

namespace Trios.Bqr.IntegrationTests
{
    public partial class BqrGetMethodsTestUserControl : UserControl
    {
        /// <summary>
        /// Null-forgiving defaults; every provider field is assigned in the constructor before any
        /// handler can run.
        /// </summary>
        private IMethodProvider _methodProvider = default!;
        private IProcedureProvider _procedureProvider = default!;
        private IGeometryFactory _geometryFactory = default!;
        private IGeometryCalibrationScheduleProvider _calibrationScheduleProvider = default!;
        private IInstrumentArFactory _instrumentArFactory = default!;
        private IGeometryCalibrationHandlerWrapper _bqrGeometryCalibrationWrapper = default!;

        /// <summary>
        /// Raised only from ListViewMethods_ItemActivate, carrying the workflow information and the
        /// method GUID; the workflow control uses it to pick the next tab.
        /// </summary>
        public event EventHandler<MethodSelectedEventArgs> MethodSelected = default!;

        public BqrGetMethodsTestUserControl()
        {
            InitializeComponent();
            // Providers come first; then the instrument factory, which the geometry factory and
            // the calibration wrapper both need, so these lines must stay in this order.
            InitializeProvider();
            _instrumentArFactory = new InstrumentArFactory();
            _geometryFactory = new Trios.Bqr.TouchscreenLink.Shared.GeometryFactory(_instrumentArFactory);
            // The instrument returned by the factory is cast to ArInstrument, so this constructor
            // throws if the factory hands back another type.
            _bqrGeometryCalibrationWrapper =
                new GeometryCalibrationHandlerWrapper(
                    new CalroVex.CommonComponents.InstrumentAR.CmdProxy.ArCalibrationProxy((CalroVex.CommonComponents.InstrumentAR.ArInstrument)_instrumentArFactory.GetInstrumentAr()), null);
        }

        /// <summary>
        /// The calibration schedule, method and procedure providers share one file provider, the
        /// application preferences and one logger created for this control's type.
        /// </summary>
        private void InitializeProvider()
        {
            var fileProvider = new FileProvider();
            var preferences = MainApp.App.Prefs;
            IDcrLogger consoleAndFileLogger = new ConsoleAndFileLogger(new TimeProvider());
            var procedureBuilderLogger = new DcrLoggerFactory(ImmutableDictionary<Type, IDcrLogger>.Empty, consoleAndFileLogger)
                .GetLogger(typeof(BqrGetMethodsTestUserControl));
            _calibrationScheduleProvider = new GeometryCalibrationScheduleProviderFromFiles(fileProvider, preferences, procedureBuilderLogger);
            _methodProvider = new MethodProviderFromFiles(
                fileProvider,
                preferences, procedureBuilderLogger);
            _procedureProvider = new ProcedureProvider(preferences, null, procedureBuilderLogger);
        }

        /// <summary>
        /// Runs on every button click; in List view only each item's text, the method name, is
        /// shown, while the GUID sub-item stays stored for the handlers to read.
        /// </summary>
        private void InitializeListView()
        {
            lvMethods.View = View.List;
            lvMethods.FullRowSelect = true;
        }

        /// <summary>
        /// Clears before adding, so repeated clicks replace the list rather than append to it; an
        /// empty method list leaves the view empty.
        /// </summary>
        private void PopulateListView(IImmutableList<BqrMethodModel> methods)
        {
            lvMethods.Items.Clear();
            var methodDTOs = methods.Select(x => new MethodDTO(x));
            foreach (var method in methodDTOs)
            {
                var item = new ListViewItem(method.MethodName);
                // The GUID goes in sub-item 1; both the activate and hover handlers read
                // SubItems[1] and parse it, so this column order must not change.
                item.SubItems.Add(method.MethodId.ToString());
                lvMethods.Items.Add(item);
            }
        }

        /// <summary>
        /// Only the first selected item is used; an unparseable GUID or an empty selection ends the
        /// handler with no change and no event.
        /// </summary>
        private async void ListViewMethods_ItemActivate(object sender, EventArgs e)
        {
            if (lvMethods.SelectedItems.Count > 0)
            {
                var selectedMethodGuid = lvMethods.SelectedItems[0].SubItems[1].Text;
                if (Guid.TryParse(selectedMethodGuid, out var selectedGuid))
                {
                    var method = await _methodProvider.GetMethodByIdAsync(selectedGuid, CancellationToken.None);
                    var procedureFileFullPath = _procedureProvider.GetProcedureFileFullPath(method.Name);
                    // Without a procedure file the label reports the path and MethodSelected is
                    // not raised.
                    if (!System.IO.File.Exists(procedureFileFullPath))
                    {
                        lblMethodDetails.Text = $"No procedure method found for method: {procedureFileFullPath}";
                        return;
                    }
                    var activeGeometry = (_geometryFactory.GetActiveGeometry() as RheologyGeometry)!;
                    if (activeGeometry == null)
                    {
                        lblMethodDetails.Text = "No active geometry found. Is geomtry installed properly?";
                    }

                    var geometryNull = _instrumentArFactory.GetArGeometryManager()!;
                    var test1 = geometryNull.SelectedGeometry;
                    var test2 = (test1 as IHasGaps);
                    var test3 = (test1 as IRequiresTrimGap);
                    // Gap values are scaled by 1e6, so a Gap of 0.001 becomes 1000; when the
                    // selected geometry has no gaps every value is NaN.
                    var gap = test2 != default ? test2.Gap / 1e-6 : double.NaN;
                    var backoffDistance = test2 != default ? test2.BackoffDistance / 1e-6 : double.NaN;
                    // The trim gap is reported as scaled trim gap plus scaled gap: TrimGap 0.00005
                    // with Gap 0.001 gives 50 + 1000 = 1050, and NaN whenever gap is NaN.
                    var trimGap = test3 != default ? test3.TrimGap / 1e-6 + gap : double.NaN;

                    var methodValid = BqrMethodGeometryValidation.Validate(activeGeometry, method.Geometry, out BqrMethodGeometryValidationFailReason failReason);
                    var isHighTemperatureMethod = false;
                    var needCalibration = false;
                    // Calibration and temperature are checked only for a valid geometry; otherwise
                    // both flags stay false and the event still fires with methodValid false.
                    if (methodValid)
                    {
                        needCalibration = await RequiredGeometryCalibration(activeGeometry, _calibrationScheduleProvider);
                        isHighTemperatureMethod = CheckHighTemperatureInProcedure(procedureFileFullPath);
                    }
                    
                    var headstageGeometryDTO = new TouchscreenLink.Handlers.MethodWorkflowInformation.GeometryInformationDTO(
                        methodValid,
                        method.Geometry,
                        BqrMethodWorkflowTemplates.GetGeometryImage(method.Geometry),
                        gap,
                        trimGap,
                        backoffDistance);
                    var methodWorkflowInformationDTO = new TouchscreenLink.Handlers.MethodWorkflowInformation.MethodWorkflowInformationDTO(
                        headstageGeometryDTO,
                        needCalibration,
                        isHighTemperatureMethod);
                    MethodSelected?.Invoke(this, new MethodSelectedEventArgs(methodWorkflowInformationDTO, selectedGuid));
                }
            }
        }

        /// <summary>
        /// Returns false when no schedule exists; otherwise the wrapper decides from the instrument
        /// and the schedule. The schedule read waits with an infinite timeout.
        /// </summary>
        private async Task<bool> RequiredGeometryCalibration(RheologyGeometry activeGeometry, IGeometryCalibrationScheduleProvider calibrationScheduleProvider)
        {
            GeometrySchedulerModel? schedule = await calibrationScheduleProvider.GetGeometryCalibrationScheduleAsync(Timeout.Infinite, CancellationToken.None).ConfigureAwait(false);
            if (schedule is null)
            {
                return false;
            }

            return _bqrGeometryCalibrationWrapper.CheckAllCalibrationStatus(_instrumentArFactory.GetInstrumentAr(),
                schedule);
        }

        /// <summary>
        /// Only the first step's procedure temperature is read: 45.0 returns true, while exactly
        /// 44.0, a missing value, an empty procedure or a load failure return false.
        /// </summary>
        private bool CheckHighTemperatureInProcedure(string procedureFileFullPath)
        {
            IProcedureDoc procedureDoc = new ProcedureDoc()
            {
                FileName = procedureFileFullPath
            };
            var log = new FastSerializationLog();
            if(procedureDoc.Load(log) && procedureDoc.Valid)
            {
                var procedure = procedureDoc.Procedure;
                if (procedure.StepCount > 0)
                {
                    var firstStepOfProcedure = procedure.GetStep(0);
                    var isScalarFound = firstStepOfProcedure.ScalarPool.TryGetScalar(RheologyScalarIds.ProcedureTemperature, out var value);
                    if (isScalarFound && value.GetDouble() > 44.0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private async void btnGetMethodList_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeListView();
                // The method query runs on the thread pool; the outer await has no
                // ConfigureAwait(false), so PopulateListView resumes on the UI thread where it may
                // touch the list.
                var methods = await Task.Run(async () =>  await _methodProvider.GetMatchingMethodsAsync(null, CancellationToken.None).ConfigureAwait(false));
                PopulateListView(methods);
            }
            catch (Exception exception)
            {
                // Any failure in building or filling the list ends up here and is shown as a
                // message box instead of escaping the async void handler.
                TAMessageBox.Show("Error: " + exception.Message,  "Error", MessageBoxIcon.Error);
            }
        }

        private async void ListViewMethods_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // The item is found from the current cursor position converted to list coordinates;
            // hovering over empty space finds no item and does nothing.
            var mousePosition = Cursor.Position;
            var localPoint = lvMethods.PointToClient(mousePosition);
            var item = lvMethods.GetItemAt(localPoint.X, localPoint.Y);
            if (item != null)
            {
                var methodGuid = item.SubItems[1].Text;
                if (Guid.TryParse(methodGuid, out var selectedGuid))
                {
                    var method = await _methodProvider.GetMethodByIdAsync(selectedGuid, CancellationToken.None);
                    string? steps = null;
                    var proceduralMethodsDirectory = _procedureProvider.GetProcedureFileFullPath(method.Name);
                    if (System.IO.File.Exists(proceduralMethodsDirectory))
                    {
                        IProcedureDoc procedureDoc = new ProcedureDoc()
                        {
                            FileName = proceduralMethodsDirectory
                        };
                        var log = new FastSerializationLog();
                        if(procedureDoc.Load(log) && procedureDoc.Valid)
                        {
                            var procedure = procedureDoc.Procedure;
                            // Each step name is appended with a trailing newline, so three steps
                            // give three lines; a load failure leaves steps null, which adds
                            // nothing to the text.
                            for(int stepCount = procedure.StepCount, count = 0; count < stepCount; count++) 
                            {
                                steps += procedure.GetStep(count).Name;
                                steps += "\n";
                            }
                        }
                        
                    }
                    else
                    {
                        steps += "Could not find Procedure File";
                    }
                    // Details are the name, description, geometry dictionary and step list, one
                    // per line, replacing the label text on every hover.
                    var methodDetails = method.Name + "\n"
                        + method.Description + "\n" + method.Geometry.GetUnderlyingImmutableDictionary() + "\n" + steps;

                    lblMethodDetails.Text = methodDetails;

                }
            }
        }
    }
}
