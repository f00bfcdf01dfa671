using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Subclasses the geometry manager, and adds in instrument-specific behavior.
    /// </summary>
    public class AresG3GeometryManager : GeometryManager
    {
        private ContextMenuStrip contextMenuStrip;
        private IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public AresG3GeometryManager()
            : base()
        {
          // The key depends on the instrument type, so the recent list is per instrument model
          // once the type is known.
          InitializeRecentList(LocalGeometryManagerKey);
          InitializeComponent();
          var myApp = MainApp.App as IKeyedOptionsApp;
          if (myApp != null)
          {
            myApp.KeyedOptionsChanged += new System.EventHandler(OnKeyedOptionsChanged);
          }
        }

        /// <summary>
        /// Key of the recent geometry list, specific to the connected instrument type when it is known
        /// </summary>
        protected string LocalGeometryManagerKey
        {
          get
          {
            string GEOMETRY_MANAGER = "AresG3GeometryManagerKey";

            // This cast throws if the application does not implement IHasInstrument.
            var ia = ((IHasInstrument)MainApp.App).Instrument as AresG3Instrument;
            if (ia != null)
            {
              if (ia.InstrumentType != CalroVex.Rheology.ARES.Common.CommonInstrumentSpec.InstrumentTypes.INSTRUMENT_UNKNOWN)
                GEOMETRY_MANAGER = ia.InstrumentType + "GeometryManager";
            }

            return GEOMETRY_MANAGER;

          }
        }



        protected override bool CalibrationTabSupported
        {
          get
          {
            return true;
          }
        }

        
        /// <summary>
        /// Geometry manager needs to react to Keyed Options
        /// </summary>
        protected void OnKeyedOptionsChanged(object sender, EventArgs e)
        {
          // The recent list is refiltered first, because keyed options can allow or forbid DMA
          // geometries.
          FillRecentList();
          base.OnKeyedOptionsChanged(sender, e);
        }


        /// <summary>
        /// Returns only the geometries that can be used with the connected instrument
        /// </summary>
        public override IGeometryDoc[] GetGeometries()
        {
          IGeometryDoc[] rVal = base.GetGeometries();
          // A null or empty base result is passed through unchanged.
          if (rVal == null || rVal.Length == 0)
            return rVal;

          var appInstr = MainApp.App as IHasInstrument;
          if ((appInstr != null) && (appInstr.Instrument != null))
          {
            var ria = appInstr.Instrument as AresG3Instrument;
            var appGeomFactory = ria?.GeometryFactory as GeometryAresG3Factory;

            if (appGeomFactory != null)
            {
              var theGeoms = new List<IGeometryDoc>();
              foreach (IGeometryDoc geom in rVal)
              {
                var thisGeom = geom?.Geometry as RheologyGeometry;
                if (thisGeom != null)
                {
                  // Entries whose geometry is not a RheologyGeometry are kept, because there is no
                  // type to test.
                  bool tryThisGeom = appGeomFactory.CanUseGeometry(thisGeom.Type, ria);

                  if (tryThisGeom)
                  {
                    theGeoms.Add(geom);
                  }
                }
                else
                {
                  theGeoms.Add(geom);
                }
              }

              return theGeoms.ToArray();
            }
          }

          return rVal;
        }



        protected override ContextMenuStrip GetContextMenuStrip()
        {
          // The TestSupport user level gets only the base menu, without the instrument-specific
          // items.
          if (MainApp.App.UserLevel != UserLevels.TestSupport)
          {
            var cms = new ContextMenuStrip(components);
            AppendToolStripMenuItems(base.GetContextMenuStrip(), cms);
            AppendToolStripMenuItems(contextMenuStrip, cms);
            return cms;
          }
          else
            return base.GetContextMenuStrip();
        }


        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
          try
          {
            return tweakMenuItemImpl(mi);
          }
          catch (Exception e)
          {
            string errMsg = string.Format(Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_, mi.MenuCmd, e.Message);
            (InstrumentGeometry as ITartInstrNotify).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, TartInstrError.AresGeomTweakMenuEx, errMsg);
            return false;
          }
        }

        /// <summary>
        /// see <see cref="FillRecentList()"/>
        /// </summary>
        protected override void FillRecentList()
        {
          base.FillRecentList();

          var appInstr = MainApp.App as IHasInstrument;
          if ((appInstr != null) && (appInstr.Instrument != null))
          {
            var ria = appInstr.Instrument as AresG3Instrument;
            var appGeomFactory = ria?.GeometryFactory as GeometryAresG3Factory;

            if (appGeomFactory != null)
            {
              //Remove the geometry from the RecentList if it's not compatible with the instrument
              for (int mruIdx = RecentList.Count - 1; mruIdx >= 0; mruIdx--)
              {
                IGeometryDoc geomDoc = FindGeometryDoc(RecentList[mruIdx].FileName);
                var theGeom = geomDoc?.Geometry as RheologyGeometry;

                if (theGeom != null)
                {
                  bool useTheGeom = appGeomFactory.CanUseGeometry(theGeom.Type, ria);
                  bool isDMA = GeometryAresG3Factory.IsAresDMAGeometry(theGeom.Type);
                  bool canUseDetaGeom = false;

                  if (isDMA)
                  {
                    //DMA geometries may still be allowed by a keyed option
                    IKeyedOptionsApp keyedOptionsApp = MainApp.App as IKeyedOptionsApp;
                    // A DMA geometry the factory rejects is still kept when this keyed option is
                    // present.
                    canUseDetaGeom = (keyedOptionsApp != null) && keyedOptionsApp.CanRunKeyedOptions(0x100000000L);
                  }

                  bool filterGeom = (!useTheGeom && !canUseDetaGeom);

                  string geomName = theGeom.Name ??
                                    Path.GetFileNameWithoutExtension(RecentList[mruIdx].FileName);

                  if (filterGeom)
                  {
                    string geomFile = RecentList[mruIdx].FileName;

                    // DMA geometries are removed without a notification; only non-DMA removals are
                    // reported.
                    if (!isDMA && (InstrumentGeometry as ITartInstrNotify) != null)
                    {
                      string reason = String.Format(Resources.AresG3GeometryManager_GeometryFilteredOut, geomName, geomFile);
                      ((ITartInstrNotify)InstrumentGeometry).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.IncompatibleGeom, reason);
                    }
                    RecentList.RemoveAt(mruIdx);
                  }
                }
              }

              //If we still don't have 10 geometries in the MRU list then push in 
              //Geometries that are compatible with this instrument

              if (RecentList.Count < 10)
              {
                //First build a dictionary of the file names that are already in the MRU list
                //We'll use this when assessing the other geometries to see if they're already in the 
                //MRU. We don't want to add the same thing twice.
                HashSet<String> mruFiles = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < RecentList.Count; i++)
                {
                  mruFiles.Add(RecentList[i].FileName);
                }

                //Now walk until we fill the list
                int j = 0;
                // Stops at 10 entries or when the manager runs out of geometries, whichever comes
                // first.
                for (; (j < Count && RecentList.Count < 10); j++)
                {
                  var candidateGeom = this[j];

                  //Skip if it's null, or it's already in the MRU List
                  if ((candidateGeom == null) || mruFiles.Contains(candidateGeom.FileName))
                    continue;

                  //Finally, if it can be used with the current instrument add it to the list
                  var theGeom = candidateGeom.Geometry as RheologyGeometry;
                  // A geometry with no RheologyGeometry type is treated as usable, the same as in
                  // GetGeometries.
                  bool canUseGeometry = (theGeom != null) ? appGeomFactory.CanUseGeometry(theGeom.Type, ria) : true;

                  if (canUseGeometry)
                  {
                    RecentList.Add(candidateGeom.FileName);
                    mruFiles.Add(candidateGeom.FileName);
                  }
                }
              }
            }
          }
        }


        /// <summary>
        /// see <see cref="TweakActiveGeometryMenu(MenuItemWrapper, int)"/>
        /// </summary>
        protected override bool TweakActiveGeometryMenu(MenuItemWrapper menuItem, int geometryEntryNumber)
        {
          // An index outside the recent list skips the filter and goes straight to the base
          // handling.
          if ((geometryEntryNumber >= 0) && (RecentList != null) && (geometryEntryNumber < RecentList.Count))
          {
            //Check if this selected Geom should be filtered from the GeometryMRU list
            //right click menus
            //We need to do this here, otherwise users can get the geometry they want 
            //by right-clicking on a "filtered out" geometry in the menu bar
            IGeometryDoc geomDoc = FindGeometryDoc(RecentList[geometryEntryNumber].FileName);
            var theGeom = (geomDoc != null) ? geomDoc.Geometry as RheologyGeometry : null;

            if (theGeom != null)
            {
              var appInstr = MainApp.App as IHasInstrument;
              if ((appInstr != null) && (appInstr.Instrument != null))
              {
                var ia = appInstr.Instrument as AresG3Instrument;
                var geomFactory = ia?.GeometryFactory as GeometryAresG3Factory;

                if (geomFactory != null)
                {
                  bool useTheGeom = geomFactory.CanUseGeometry(theGeom.Type, ia);

                  if (!useTheGeom)
                  {
                    bool isDMA = GeometryAresG3Factory.IsAresDMAGeometry(theGeom.Type);

                    if (!isDMA && (InstrumentGeometry as ITartInstrNotify) != null)
                    {
                      string geomName = theGeom.Name ??
                                        Path.GetFileNameWithoutExtension(RecentList[geometryEntryNumber].FileName);
                      string geomFile = RecentList[geometryEntryNumber].FileName;
                      string reason = String.Format(Resources.AresG3GeometryManager_GeometryHiddenFromMenu, geomName, geomFile);

                      ((ITartInstrNotify)InstrumentGeometry).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.IncompatibleGeom, reason);
                    }

                    menuItem.Visible = false;
                    // Returning false marks the item as handled here, so the base tweak does not
                    // run and cannot make it visible again.
                    return false;
                  }
                }
              }
            }
          }

          return base.TweakActiveGeometryMenu(menuItem, geometryEntryNumber);
        }


        private bool tweakMenuItemImpl(MenuItemWrapper menuItem)
        {
          bool handled = base.TweakMenuItem(menuItem);

          if (!handled)
          {
            bool enabled = menuItem.Enabled;

            switch (menuItem.MenuCmd)
            {
              case "GeometrySend":
                // Sending needs an ITartInstrument that is online and allows the user to
                // calibrate; anything else disables the command.
                enabled = InstrumentGeometry is ITartInstrument && ((ITartInstrument)InstrumentGeometry).CanUserCalibrate && ((ITartInstrument)InstrumentGeometry).IsOnline;
                handled = true;
                break;

              default:
                break;
            }
            

            if (handled)
            {
              if (enabled != menuItem.Enabled)
                menuItem.Enabled = enabled;
            }
          }

          return handled;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
          try
          {
            return handleCmdImpl(mi);
          }
          catch (Exception e)
          {
            string errMsg = string.Format(Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_, mi.MenuCmd, e.Message);
            (InstrumentGeometry as ITartInstrNotify).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, TartInstrError.AresGeomHandleCmdEx, errMsg);
            return false;
          }
        }

        private bool handleCmdImpl(MenuItemWrapper mi)
        {
          // Base commands take priority; GeometrySend is handled here only if the base did not
          // handle it.
          bool handled = base.HandleCmd(mi);
          if (!handled)
          {
            switch (mi.MenuCmd)
            {
              case "GeometrySend":
                SendSelectedGeometry();
                handled = true;
                break;

              default:
                break;
            }
          }
          return handled;
        }



        /// <summary>
        /// Send the selected geometry to the instrument
        /// </summary>
        private void SendSelectedGeometry()
        {
          // Nothing is sent while initializing. Otherwise the instrument must be online, idle and
          // master, so a running test or a non-master connection never receives a geometry.
          if (!Initializing)
          {
            var ita = InstrumentGeometry as ITartInstrument;

            // If InstrumentGeometry is not an ITartInstrument, ita is null and this line throws.
            if (ita.IsOnline && !ita.IsRunning && ita.IsMaster)
            {
              var gdoc = SelectedGeometryDoc as GeometryDoc;

              if (gdoc != null)
              {
                this.InstrumentGeometry.SendGeometry(gdoc.Geometry);
              }
            }
          }
        }


        /// <summary>
        /// Push the tool expansion of the selected geometry to the instrument
        /// </summary>
        private void PushToolExpansion()
        {
          if (!Initializing)
          {
            var ita = InstrumentGeometry as ITartInstrument;

            if (ita.IsOnline && !ita.IsRunning && ita.IsMaster)
            {
              var gdoc = SelectedGeometryDoc as GeometryDoc;

              if (gdoc != null)
                Geometries.GeometryAresG3Helper.PushToolExpansion(gdoc.Geometry, ita);
            }
          }
        }


        /// <summary>
        /// Ares related functionality on new active geom
        /// </summary>
        /// <param name="scalarsChanged"></param>
        protected override void OnActiveGeometryContentsChanged(List<Guid> scalarsChanged)
        {
          // Tool expansion is pushed before the geometry is sent, in that order, every time the
          // active geometry's contents change.
          PushToolExpansion();
          SendSelectedGeometry();
        }


        /// <summary>
        /// Ares specific handling of selecting a new geometry
        /// </summary>
        protected override void OnSelectedGeometryChanged()
        {
          // The base updates the selection first, so the geometry list and tool expansion use the
          // newly selected geometry.
          base.OnSelectedGeometryChanged();
          handleGeometryList();
          PushToolExpansion();
        }


        /// <summary>
        /// If the instrument's test manager can manage, tell it the geometry list
        /// </summary>
        private void handleGeometryList()
        {
          buildGeometryJson();
		  
          var ia = InstrumentGeometry as AresG3Instrument;
          // This assumes InstrumentGeometry is an AresG3Instrument; any other type leaves ia null
          // and this line throws.
          ITestExeManager tm = ia.TestManager;
          if (tm != null && tm.CanManage)
          {
            List<string> sl = new List<String>();

            for (int i = 0; i < RecentList.Count; i++)
            {
              var mru_entry = RecentList[i];
              // The test manager gets file names without extensions, in recent-list order.
              sl.Add(System.IO.Path.GetFileNameWithoutExtension(mru_entry.FileName));
            }

            tm.SetGeometryList(sl);
          }
        }


        private void buildGeometryJson()
        {
          var selectedGeoDoc = SelectedGeometryDoc as GeometryDoc;
          // geo is null if no geometry is selected.
          var geo = selectedGeoDoc?.Geometry as RheologyGeometry;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
          if (disposing)
          {
            var myApp = MainApp.App as IKeyedOptionsApp;
            if (myApp != null)
            {
              myApp.KeyedOptionsChanged -= new System.EventHandler(OnKeyedOptionsChanged);
            }
          }
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresG3GeometryManager));
          this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.SuspendLayout();
        //
        // contextMenuStrip
        //
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
        //
        // AresG3GeometryManager
        //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AresG2GeometryManager";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
