/*
 * Hosts a modal dialog for managing DMA clamps. It wraps a ClampListViewControl, fills it from the
 * instrument's geometry manager, and routes the list's events to enable deleting, delete selected
 * clamps, create new clamps and pick the active one. Control runs from the static ShowClampManager
 * through the constructor, which caches the instrument's geometry interfaces, to onLoad, which
 * fills the list or starts clamp creation when there are none. A double-click that picks a clamp
 * hands it to the geometry manager and closes the dialog. Every create or delete refills the list
 * from the manager so the view matches its records.
 */
using static CalroVex.Utils.MainApp;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;



namespace CalroVex.CommonComponents.SimpleStep
{
    /// <summary>
    ///     Container for the DMA clamp management control
    /// </summary>
    public partial class ClampManager : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null when the instrument's manager is not the concrete GeometryManager; in that case New
        /// stays disabled and onLoad leaves the list empty.
        /// </summary>
        private GeometryManager geomMgr;
        private IInstrumentGeometry instrGeom;

         /// <summary>
         /// Shows the dialog modally over the main form, and the using block disposes it once it
         /// closes.
         /// </summary>
         public static void ShowClampManager( IInstrument instr )
        {
            using ( ClampManager managerDialog = new ClampManager( instr ) )
            {
                managerDialog.ShowDialog( App.MainForm );
            }
        }


        public static void CreateNewClamp(IInstrumentGeometry instrument)
        {
            CreateNewClamp( instrument, App.MainForm );
        }

        /// <summary>
        /// Builds a factory from the instrument's geometry manager and geometry factory; the
        /// creation call receives App.MainForm as its owner window.
        /// </summary>
        public static void CreateNewClamp( IInstrumentGeometry instrument, System.Windows.Forms.IWin32Window parentForm )
        {
            SimpleStepClampFactory clampFactory = new SimpleStepClampFactory( instrument.GeometryManager, instrument.GeometryFactory );
            clampFactory.CreateSimpleStepGeometry( App.MainForm );
        }

        /// <summary>
        /// Constructor, not meant for use
        /// </summary>
        public ClampManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Primary Constructor
        /// </summary>
        /// <param name="instr">Instrument object</param>
        public ClampManager(IInstrument instr)
        {
            // instr must implement IInstrumentGeometry; otherwise instrGeom is null and reading
            // GeometryManager on the next line throws.
            this.instrGeom = instr as IInstrumentGeometry;
            geomMgr = instrGeom.GeometryManager as GeometryManager; // must be to get to the management functions

            InitializeComponent();

            clampList.ListView = System.Windows.Forms.View.Details;

            formHeaderWinForms1.Label = Properties.Resources.DMAClampManager;
            // Delete starts disabled and is only enabled later by the selection callback.
            deleteBtn.Enabled = false;
            newBtn.Enabled = ( geomMgr != null && geomMgr.GetCanCreateNewGeometry() );

            clampList.OnSelectedClampsChanged += new ClampListViewControl.ClampSet( clampList_OnSelectedClampsChanged );        // call back
        }

        /// <summary>
        /// Delete is enabled only for a non-empty selection in which no item carries SelectFlag,
        /// and only while new geometries may be created. For example, selecting two clamps where
        /// the second is the active one leaves enableDelete false, and an empty selection never
        /// enters the loop, so it also yields false.
        /// </summary>
        private void clampList_OnSelectedClampsChanged(System.Collections.Generic.List<ClampListViewItem> clampSet)
        {
            bool enableDelete = false;
            foreach (ClampListViewItem item in clampSet)
            {
                Trace.WriteLine( "Selected: " + item.Clamp?.ToString() );
                
                if (item.SelectFlag)
                {
                    enableDelete = false;       // delete isn't possible if the current primary clamp is selected
                    break;
                }

                enableDelete = true;
             }

            deleteBtn.Enabled = ( enableDelete && geomMgr.GetCanCreateNewGeometry() ); // don't delete if the current clamp (SelectFlag ) 
                                                                                       //  or we aren't allow to create new clamps (processes)
        }

        /// <summary>
        /// Fill the controls on loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onLoad(object sender, System.EventArgs e)
        {
            if( geomMgr != null )
            {
                // FillList counts only clamp geometries, so zero means there are no clamps even if
                // other geometries exist.
                int gemometriesFound = clampList.FillList( geomMgr );
                if (gemometriesFound == 0)
                {
                    onNewClamp();       // no clamps yet, offer to create one
                }
            }
        }


         private void onDelete(object sender, System.EventArgs e)
         {
             // Matching is by document id rather than by clamp object, because each item carries
             // the Id of the geometry document it was built from.
             System.Collections.Generic.List<System.Guid> geomIds = new System.Collections.Generic.List<System.Guid>();

             foreach (ClampListViewItem item in clampList.SelectedClamps)
             {
                 geomIds.Add( item.DocId );
             }

             IGeometryDoc[] geometryDoc = geomMgr.GetGeometries();
             bool geomMgrRecordsChanged = false;    
             foreach (IGeometryDoc clampDoc in geometryDoc)
             {
                 if( geomIds.Contains( clampDoc.Id ) )
                 {
                     Trace.WriteLine( "Delete: " + clampDoc.FileName );
                     geomMgr.DeleteGeometry( clampDoc );
                     geomMgrRecordsChanged = true;
                 }
             }

             // The list is rebuilt only when something was deleted, so that its items and the
             // active marker match the manager again.
             if (geomMgrRecordsChanged)
             {
                 clampList.FillList( geomMgr );
             }
         }

        private void onNewClamp ( object sender, System.EventArgs e )
        {
            onNewClamp();
        }

        /// <summary>
        /// Shared by the New button and onLoad; refilling the list after creation shows any clamp
        /// the factory added.
        /// </summary>
        private void onNewClamp()
        {
            ClampManager.CreateNewClamp( instrGeom, this );
            Trace.WriteLine( "onNewClamp() please come back");
            clampList.FillList( geomMgr );
        }


        /// <summary>
        /// Raised by a double-click when exactly one item is selected. Clamp can be null when that
        /// item was not a ClampListViewItem, and then the dialog stays open.
        /// </summary>
        private void clampList_SelectedClampChanged ( object sender, SelectedClampEventArgs e )
        {
            //
            //  We allow only single selection, and we only take one
            // 
            if (e.Clamp != null)
            {
                geomMgr.SelectGeometry( e.Clamp );
                Close(); 
            }
        }
    }
}
