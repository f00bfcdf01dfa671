using System;
using System.Diagnostics;
using System.Drawing;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using BaseInterface = CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    // defines the event arguments needed to update status bar.
    // the state member is setase to set the color of the state
    // text with each update.
    // since statpanels cannot access the status bar directly,
    // the bad link to a MainForm method is removed with the use
    // of an event also using this event args class
    public class StatusLabelArgs : EventArgs
    {
        /// <summary>
        /// Color.Empty is a sentinel meaning "keep the label's current text colour". The UI update
        /// only applies NewColor when it differs from Empty.
        /// </summary>
        private Color newColor = Color.Empty;

        public StatusLabelArgs(string text, Image image)
        {
            Text = text;
            Image = image;
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public Color NewColor
        {
            get { return newColor; }
            set { newColor = value; }
        }
    }

    // controls the updating of the status bar.
    public class ThermalStatPanelBase : IStatPanel
    {
        public iiAccessor Accessor { get; set; }

        public string StatusDescText { get; set; }

        [System.ComponentModel.Localizable(false)]
        public string StatusItemText { get; set; }

        public IStatusBarLabel TheLabel { get; set; }

        public System.Drawing.Image image { get; set; }
        
        // f'tor
        public ThermalStatPanelBase(IStatusBarLabel theLabelIn)
        {
            TheLabel = theLabelIn;
            // The label is cleared on construction. The image property has not been assigned yet
            // at this point, so the label receives its default value.
            TheLabel.Text = "";
            TheLabel.Image = image;
        }

        // This used to be selected by the timer event but
        // I'm making this inheritable to pgoram specific
        // updates.
        public virtual void Tick()
        {}

        private delegate void SetUICallback(object sender, StatusLabelArgs e);

        public virtual void OnUpdateLabelText(object sender, StatusLabelArgs e)
        {
            // Label updates may arrive from non-UI threads. In that case the call is marshalled
            // onto the main form's thread by re-entering this same method through Invoke.
            if (MainApp.App.MainForm.InvokeRequired)
            {
                SetUICallback d = OnUpdateLabelText;
                try
                {
                    MainApp.App.MainForm.Invoke(d, new object[] { sender, e });
                }
                catch (Exception ex)
                {
                    // Failures of the marshalled call are only traced. This keeps a closing or
                    // disposed main form from throwing out of a status update.
                    Trace.WriteLine(ex);
                }
            }
            else
            {
                TheLabel.Text = e.Text;
                TheLabel.Image = e.Image;
                if (e.NewColor != Color.Empty) TheLabel.TextColor = e.NewColor;
            }
        }

        // gets the status text a constructs the string that is push up to the event
        public string GetStatusText()
        {
            string val = "";
            
            // Returns an empty string when no accessor is attached yet.
            if (Accessor == null) return val;

            if (StatusItemText == "Signal.Common.ClockTime"
                || StatusItemText == "Signal.Common.Temperature")
            {
                // Contains returns an index here, and a negative value means the signal is absent.
                // Clock time and temperature are read from the real-time block rather than the
                // status block.
                int index = Accessor.RealTimeBlock.SignalList.Contains(StatusItemText);
                if (index >= 0)
                    val = BaseInterface.RealTimeBlock.DataToStringValue(Accessor.RealTimeBlock.SignalList, index,
                        StatusItemText != "Signal.Common.ClockTime");
                if (!string.IsNullOrEmpty(StatusDescText)) val = StatusDescText + ":" + val;
            }
            else
            {
                if (Accessor != null && iiAccessor.StatusBlock != null && Accessor.RealTimeBlock != null)
                {
                    // gets the text version of the status value
                    string text = iiAccessor.GetStatusValue(StatusItemText);
                    // A value containing a dot is treated as a key and translated through
                    // GetInstString before display.
                    if (text.Contains("."))
                    {
                        text = Accessor.GetInstString(text);
                    }

                    // inserts the text into the status bar text
                    val = StatusDescText + ":" + text;

                    // The gas panel in the status bar needs extra handling to include the linked read for the MFC as well
                    if (Accessor.IsInstAccessor() && Accessor.Startup.InstType == "NGTGA"
                        && (StatusItemText == "GasSelectChannel2" || StatusItemText == "GasSelectChannel3"))
                    {
                        // This is a remote call made on every status refresh of these channels. A
                        // missing or non-TAIntSet result leaves blendingLine null, and the text
                        // stays single.
                        var blendingLine = CastTo<TAIntSet>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GDM.USBSetting.BlendingLinePresent", typeof(TAIntSet),
                            Accessor.Startup, default(TACommandType), null));

                        if (blendingLine != null && blendingLine.value == 1)
                        {
                            string line2 = Accessor.GetInstString(iiAccessor.GetStatusValue(StatusItemText == "GasSelectChannel2" ? "GasSelectChannel3" : "GasSelectChannel2"));
                            if (!string.IsNullOrEmpty(line2))
                                val += "/" + line2;
                        }
                    }
                }
            }

            return val;
        }

        public virtual int State { get; set; }

        public virtual int ViewMode { get; set; }
    }

    // types that need special handling
    public class StatusPanelInt : StatusPanelBase
    {
        public StatusPanelInt(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            // Skips the remote call entirely while the instrument is offline. Accessor must be set
            // before the first Tick.
            if (Accessor.Startup.InstOffline) return;

            Object val = TAXmlRpcProxyBase.CallRemoteMethod(StatusItemText, typeof (TAIntSet), Accessor.Startup, default(TACommandType), null);
            // The label is left unchanged if the remote call returns anything other than a
            // TAIntSet.
            if (val is TAIntSet)
                TheLabel.Text = StatusDescText + ":" + (val as TAIntSet).value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    // types that need special handling
    public sealed class StatusPanelString : StatusPanelBase
    {
        public StatusPanelString(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
            State = 0;
        }

        public override void Tick()
        {
            // The label is not refreshed while there is no accessor or the instrument is offline,
            // so the last text stays visible.
            if (Accessor == null || Accessor.Startup.InstOffline) return;

            if (Accessor != null && iiAccessor.StatusBlock != null && Accessor.RealTimeBlock != null)
            {
                string text = iiAccessor.GetStatusValue(StatusItemText);
                if (text.Contains(".")) 
                {
                    text = Accessor.GetInstString(text);
                }
                TheLabel.Text = StatusDescText + ":" + text;
            }
        }
    }

    // types that do not need special handling
    public class StatusPanelBase : ThermalStatPanelBase
    {
        public StatusPanelBase(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }
    }
}
