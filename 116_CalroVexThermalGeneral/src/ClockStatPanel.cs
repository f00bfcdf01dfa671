using System;
using System.Drawing;
using System.Windows.Forms;
using XmlRpcBinding = CalroVex.XmlRpc.TAXmlRpcProxyBase;
using CalroVex.Utils;
using CalroVex.ThermalResources;
using Infragistics.Win;

namespace CalroVex.ThermalGeneral 
{
	/// <summary>
	/// Tracks time since the label text last changed and recolors the label: yellow from 3 seconds,
	/// red/dark red alternating from 15 seconds.
	/// </summary>
	public sealed class ClockStatPanel : ThermalStatPanelBase
	{
		private const int YellowLatencyInSecondsStart = 3;
		private const int RedLatencyInSecondsStart = 15;
		private DateTime lastSuccessfullUpdate = DateTime.Now;
		private readonly Timer latencyTimer = new Timer();
		private Color originalColor = Color.Empty;
		private string LastLabelText = "";
		private string LastUpdateFromInstrument = "";
		
		private bool UserWarned = false;
		
		public ClockStatPanel( IStatusBarLabel theLabelIn ) : base( theLabelIn )
		{
			State = 0;
			originalColor = TheLabel.TextColor;
			
			if (!(iiAccessor.ConnectInfoFromMainApp.offline) )
			{
				// The first tick waits 30 seconds after construction; later ticks use the 1 second
				// interval set in the tick handler.
				latencyTimer.Interval = 30000;
				latencyTimer.Tick += new System.EventHandler(latencyTimer_Tick);
				latencyTimer.Start();
			}
		}

		private void latencyTimer_Tick( object sender, EventArgs e )
		{
			// Stopped while the tick runs, so a slow remote call cannot queue overlapping ticks;
			// restarted at the end only when online.
			latencyTimer.Stop();
			
			if (!(iiAccessor.ConnectInfoFromMainApp.offline) )
			{
				latencyTimer.Interval = 1000;  // fast - poll every second after a connection is established
				
				// Any change in label text since the previous tick counts as an update, so two
				// identical consecutive texts read as no update.
				if ( LastUpdateFromInstrument != LastLabelText ) // means the instrument sent a clock update
				{
					lastSuccessfullUpdate = DateTime.Now;
					LastLabelText = LastUpdateFromInstrument;

					// Captures the label's normal color here only if construction did not, so later red or
					// yellow text can be reverted to it.
					if ( originalColor == Color.Empty )
						originalColor = TheLabel.TextColor;
					
					if ( TheLabel.ForeColor != originalColor ) // restore normal color if we were red
						base.OnUpdateLabelText( null, new StatusLabelArgs(TheLabel.Text, null) {NewColor = originalColor} );
				}
				else
				{
					// Normally, if we don't get a time update from the instrument then there are
					// connection delay issues and we should notify the user.  Here we'll assume we
					// are not receiving a time update because a communications problem exists.
					System.String connectionInfo = "";
					// The remote check and mode warning happen at most once per panel, after which
					// connectionInfo stays empty.
					if (!UserWarned)
					{
						object data = XmlRpcBinding.CallRemoteMethod("Instrument.RealTimeBlock.Values", typeof(double[]), iiAccessor.GetInstAccessor(null).Startup);
						bool failed = false;
						if (data is double[])
							failed = iiAccessor.GetInstAccessor(null).SetRealtimeData(data as double[] );

						// Suffix codes: N no data, C connected, CS sync failed, CF signal count
						// and received value count, e.g. " CF 12:10".
						connectionInfo = " N"; //null data
						if (data != null)
						{
							connectionInfo = " C";  //connected
							if (failed)
								connectionInfo = connectionInfo + "S"; //sync failed
							
							else if (iiAccessor.GetInstAccessor(null).RealTimeBlock != null)
							{
								double[] tempData = data as double[];
								if (tempData != null)
									connectionInfo = connectionInfo + "F " +
										iiAccessor.GetInstAccessor(null).RealTimeBlock.SignalList.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" +
										tempData.Length.ToString(System.Globalization.CultureInfo.InvariantCulture);

								double[] mydata = data as double[];
								if (mydata != null)
								{
									// A length mismatch between the local signal list and the
									// instrument's values is reported as another user connecting
									// in a different mode.
									if (iiAccessor.GetInstAccessor(null).RealTimeBlock.SignalList.Count != mydata.Length)
									{
										MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
											(ushort)EnumUtils.ErrorCode.GeneralError,
											ThermalResources.Properties.Resources.OtherUserConnectWithDifferentMode, null, false);
										UserWarned = true;
									}
								}
							}
						}
					}

					TimeSpan ts = DateTime.Now.Subtract( lastSuccessfullUpdate );
					if ( ts.TotalSeconds >= RedLatencyInSecondsStart )
					{
						// Alternating Red and DarkRed on each one-second tick makes the label
						// flash. At 75 seconds of delay the text reads "00:01:15".
						if ( TheLabel.TextColor == Color.Red )
						{
							var args = new StatusLabelArgs(String.Format("{0:00}:{1:00}:{2:00}{3}", (int)ts.TotalHours, ts.Minutes, ts.Seconds, connectionInfo), null) {NewColor = Color.DarkRed};
							base.OnUpdateLabelText( null, args );
						}
						else
						{
							var args = new StatusLabelArgs(String.Format("{0:00}:{1:00}:{2:00}{3}", (int)ts.TotalHours, ts.Minutes, ts.Seconds, connectionInfo), null) {NewColor = Color.Red};
							base.OnUpdateLabelText( null, args );
						}
					}

					else if ( ts.TotalSeconds >= YellowLatencyInSecondsStart )
									base.OnUpdateLabelText( null, new StatusLabelArgs(String.Format( "{0:00}:{1:00}:{2:00}{3}", (int)ts.TotalHours, ts.Minutes, ts.Seconds, connectionInfo ), null) {NewColor = Color.Yellow} );
				}
				
				// start timer again at the self-managed rate
				latencyTimer.Start();
			}
		}

		public override void OnUpdateLabelText( object sender, StatusLabelArgs e )
		{
			// Records the text before forwarding so the next tick can detect that a new update
			// arrived.
			LastUpdateFromInstrument = e.Text;
			base.OnUpdateLabelText( sender, e );
		}
	}
}
