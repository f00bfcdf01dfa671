/*
 * A dockable panel base for instrument calibration screens that reads values from a tart database
 * object and writes values back to it. The file also holds static helpers for parsing update file
 * names and packed version words. A panel gets its database and UI either through the keyed
 * constructor or later through SetInstrDoc, which also swaps the calibration document for a
 * geometry document. Every write runs SetObject, then PushObjectToServer, then WaitTx, whose
 * result decides success, and failures are reported through Notify to the running instrument. Work
 * from other threads reaches the UI through BeginInvoke, and disposal is split between the
 * overridable disconnect hook and Dispose of the components container.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI
{
	public class TartPanel : DockCntrlBase, ISpecialDispose
	{
		protected ISuperTartDB tart;
		private const string KeyStr = "TartPanel";
		protected ITartUI tartUI;

		/// <summary>
		/// Created by AddSpecialDisposer from the components container and this panel; the
		/// parameterless constructor never creates one.
		/// </summary>
		private SpecialDisposer specialDisposer;
		private IContainer components = null;

		public TartPanel()
			: base(KeyStr)
		{
			InitializeComponent();
		}

		public TartPanel(string key, ISuperTartDB tart, ITartUI tartUI, TartCalBaseDoc doc)
			: base(key)
		{
			InitializeComponent();
			this.tart = tart;
			Doc = doc;
			this.tartUI = tartUI;
			ImageName = "TAGhost";
			AddSpecialDisposer();
		}
        /// <summary>
        /// Reuses the container made by InitializeComponent, or makes one if it is missing, before
        /// building a SpecialDisposer. Because both the keyed constructor and SetInstrDoc call
        /// this, each call replaces the field with a new disposer.
        /// </summary>
        private void AddSpecialDisposer()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            specialDisposer = new SpecialDisposer(components, this);
        }
		/// <summary>
		/// Ares must be a TartInstrumentBase, or the casts throw InvalidCastException. Doc is
		/// cleared so that only Geomdoc stays set. This base version returns true on every call
		/// that does not throw.
		/// </summary>
		public virtual bool SetInstrDoc(TartGeometryCalWrapper calWrap, IGeometryDoc doc)
		{
			tart = ((TartInstrumentBase)calWrap.Ares).SuperTart;
			Geomdoc = doc;
			this.Doc = null;
			tartUI = ((TartInstrumentBase)calWrap.Ares).TartUI;
			ImageName = "TAGhost";
			AddSpecialDisposer();
			return true;
		}

		public TartCalBaseDoc Doc { get; set; }
		public IGeometryDoc Geomdoc { get; set; }

		/// <summary>
		/// Stamps the log entry with the current time as a Windows file time, pushes it and waits;
		/// an unconfirmed push reports failure without notifying.
		/// </summary>
		protected bool UpdateCal(TocDef tdLog, TartInstrError tartMsgId, string msg)
		{
			Trace.WriteLine("UpdateCal(" + tdLog.ToString() + ")");
			tart.SetObject(tdLog, ((ulong)DateTime.Now.ToFileTime()));
			tart.PushObjectToServer(tdLog);
			if (!tart.WaitTx(tdLog))
				return false;
			// Even a confirmed update is raised through Notify at LogError level, whatever
			// tartMsgId is.
			Notify(tartMsgId, msg);
			return true;
		}
		/// <summary>
		/// The message is dropped without any report unless the app exposes an instrument and that
		/// instrument is an AresG2Instrument.
		/// </summary>
		protected void Notify(TartInstrError tartMsgId, string msg)
		{
			if (MainApp.App is IHasInstrument)
			{
				AresG2Instrument ares = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
				if (ares != null)
					ares.Notify(NotificationLevel.LogError, tartMsgId, msg);
			}
		}
		/// <summary>
		/// WinForms does not allow Text to be set from a worker thread, so in that case the update
		/// is queued with BeginInvoke and not awaited; the method can return before the text
		/// changes.
		/// </summary>
		protected void invokeTextUpdate(Control c, string txt)
		{
			if (c.InvokeRequired)
				BeginInvoke(new updateControlTextDel(updateControlText2), c, txt);
			else updateControlText2(c, txt);
		}
		private void updateControlText2(Control c, string txt)
		{
			c.Text = txt;
		}
		protected virtual void UpdateUI()
		{
			Trace.WriteLine("UpdateUI base");
		}
		/// <summary>
		/// Lets other threads trigger a refresh; UpdateUI overrides then run on the UI thread,
		/// asynchronously when the caller is on another thread.
		/// </summary>
		public void InvokeUpdateUI()
		{
			if (InvokeRequired)
				BeginInvoke(new updateVoidDel(UpdateUI));
			else UpdateUI();
		}


		/// <summary>
		/// Returns NaN when the key is absent or the entry is not a TartValue, so callers must test
		/// with double.IsNaN, because NaN never compares equal to itself.
		/// </summary>
		protected double GetTartDbl(TocDef td)
		{
			if (tart.TartDic.HasKey(td))
			{
				TartValue tv = tart.TartDic[td] as TartValue;
				if (tv != null) return tv.GetDouble();
			}
			return Double.NaN;
		}
		/// <summary>
		/// Fixed-point with five decimals; for example 3.14159265 becomes "3.14159", using the
		/// current culture's decimal separator.
		/// </summary>
		protected string formatDouble(double x)
		{
			return x.ToString("F05");
		}

		/// <summary>
		/// Used for the value shown in the double push-failure message, so an override changes how
		/// values appear there.
		/// </summary>
		protected virtual string formatDbl(double d)
		{
			return DoubleFormatter.Format(d,
				DoubleFormatter.DoubleFormat.Scientific, 10, 5);
		}
		/// <summary>
		/// The value is stored as a float, so digits past about seven significant places are lost;
		/// for example 0.1234567891 is sent as about 0.12345679. A database exception is caught and
		/// reported and leaves success false. Any unconfirmed push also produces the formatted
		/// failure message. Returns true only when WaitTx confirms.
		/// </summary>
		protected bool pushCal(TocDef tdCal, double value)
		{
			bool success = false;
			Trace.WriteLine("pushCal( " + tdCal.ToString() + ", "
				+ value.ToString() + " )");
			try
			{
				tart.SetObject(tdCal, (float)value);
				tart.PushObjectToServer(tdCal);
				success = tart.WaitTx(tdCal);
			}
			catch (Exception ex)
			{
				string errMsg = "pushCal failed on: " + tdCal.ToString() + " " + ex.Message;
				Notify(TartInstrError.DBServer_Push_Error, errMsg);
            }
			if (!success)
			{
				// The resource format receives the name string, the TocDef itself and the
				// formatted value as arguments 0, 1 and 2.
				string errMsg = string.Format(Resources.TartPanel_TartPushFailed,
												tdCal.ToString(),
												tdCal,
												formatDbl(value));
				Notify(TartInstrError.DBServer_Push_Error, errMsg);
			}
			return success;
		}

		/// <summary>
		/// Same sequence as the double overload, but the int is stored as given and appears
		/// unformatted in the failure message.
		/// </summary>
		protected bool pushCal(TocDef tdCal, int ivalue)
		{
			bool success = false;
			Trace.WriteLine("pushCal( " + tdCal.ToString() + ", "
				+ ivalue.ToString() + " )");
			try
			{
				tart.SetObject(tdCal, ivalue);
				tart.PushObjectToServer(tdCal);
				success = tart.WaitTx(tdCal);
			}
			catch (Exception ex)
			{
				string errMsg = "pushCal failed on: " + tdCal.ToString() + " " + ex.Message;
				Notify(TartInstrError.DBServer_Push_Error, errMsg);
			}
			if (!success)
			{
				string errMsg = string.Format(Resources.TartPanel_TartPushFailed,
												tdCal.ToString(),
												tdCal,
												ivalue);
				Notify(TartInstrError.DBServer_Push_Error, errMsg);
			}
			return success;
		}
		/// <summary>
		/// disconnect runs only when disposing is true; subclasses put their teardown in
		/// disconnect.
		/// </summary>
		public virtual void SpecialDispose(bool disposing)
		{
			if (disposing) disconnect();
		}
		protected virtual void disconnect()
		{
		}
        /// <summary>
        /// Disposes the components container first, then lets the base control dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Makes a new container on each call, which AddSpecialDisposer then finds non-null and
		/// reuses.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

        private delegate void updateControlTextDel(Control c, string txt);
		private delegate void updateVoidDel();
	}

	public class TartStringUtils
	{
		public enum UpdateFileType
		{
			Unknown = 0,
			Kernel,
			DSP,
			PIC,
			Version
		}

		/// <summary>
		/// IsPicFile indexes this array by the first letter's offset from 'A', so the order decides
		/// the mapping. 'A' gives toc_PicVollageVer, and 'P' (index 15, the last of 16) gives
		/// toc_PicReserved7.
		/// </summary>
		public static TocDef[] PicVerId = new TocDef[]
		{ 
			TocDef.toc_PicVollageVer,
			TocDef.toc_PicOptionalPCBAVer,
			TocDef.toc_PicUTInstallVer,
			TocDef.toc_PicOVInst,
			TocDef.toc_PicRSAVer,
			TocDef.toc_PicTopAdcDriver,
			TocDef.toc_PicBottomAdcDriver,
            TocDef.toc_PicFDIVer,
            TocDef.toc_TaaaEndToEndTemp,
            TocDef.toc_PicReserved1,
            TocDef.toc_PicReserved2,
            TocDef.toc_PicReserved3,
            TocDef.toc_PicReserved4,
            TocDef.toc_PicReserved5,
            TocDef.toc_PicReserved6,
            TocDef.toc_PicReserved7
		};

		/// <summary>
		/// Needs at least 11 characters: a letter, then yymmdd digits read as year 2000+yy. For
		/// example "C" followed by valid digits sets td to PicVerId[2], toc_PicUTInstallVer. An
		/// uppercase letter past 'P' other than V, W, X or Z, or any lowercase letter (index 32 or
		/// more), still returns true but leaves td unchanged. dt and td are written only on the
		/// true path.
		/// </summary>
		public static bool IsPicFile(string s, ref DateTime dt, ref TocDef td)
		{
			if (s.Length < 11)
				return false;

			char A = s[0];
			if (Char.IsLetter(A))
			{
				int versionIndex = A - 'A';
				string yyStr = s.Substring(1, 2);
				string mmStr = s.Substring(3, 2);
				string ddStr = s.Substring(5, 2);

				int yy, mm, dd;
				if (Int32.TryParse(yyStr, out yy)
					&& Int32.TryParse(mmStr, out mm)
					&& Int32.TryParse(ddStr, out dd)
					&& mm >= 1 && mm <= 12
					&& dd >= 1 && dd <= DateTime.DaysInMonth(2000 + yy, mm))
				{
					// Digits that parse but are not a real date, such as month 13, are rejected
					// above and return false.
					dt = new DateTime(2000 + yy, mm, dd);
                    if (versionIndex < PicVerId.Length) // PicVerId must be in the same order as the files to be uploaded sent from the client
                        td = PicVerId[versionIndex];
                    else if (A == 'W') // handle A#####-#W#### and A#####-PW# - Customer
						td = TocDef.toc_PicCustomer;
                    else if (A == 'X') // handle A#####-#X#### and A#####-PX# - Spare
                        td = TocDef.toc_PicSpare1;
                    else if (A == 'V') // handle sttif
                        td = TocDef.toc_PicCustomer;
                    else if (A == 'Z') // handle wt500
                        td = TocDef.toc_PicSpare1;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The high 16 bits hold the year offset from 2000, and the low 16 bits hold month*100+day.
		/// For example, a year offset of 10 with a low word of 1207 gives month 12 and day 7. The
		/// values 0 and -1 give default(DateTime), and impossible combinations such as a low word
		/// of 1399 fall back to the fixed date in the catch.
		/// </summary>
		public static DateTime VersionIntToDateTime(int verBits)
		{
			if ((verBits == 0) || (verBits == -1))
			{
				return new DateTime();
			}
			int year = 2000 + (int)((verBits & 0xffff0000) >> 16);
			int monthDay = verBits & 0xffff;

			int month = (int)monthDay / 100;
			int day = monthDay - month * 100;
			try
			{
				return new DateTime(year, month, day);
			}
			catch (Exception)
			{
				return new DateTime(2000, 1, 1);
			}
		}
		/// <summary>
		/// The reverse packing: month 12 and day 7 become a low word of 1207 under a year offset of
		/// dt.Year-2000.
		/// </summary>
		public static int DateTimeToVersionInt(DateTime dt)
		{
			int year = dt.Year - 2000;
			int month = dt.Month;
			int date = dt.Day;
			return ((year << 16) | (100 * month + date));
		}
		/// <summary>
		/// Kernel names are matched against the whole string first, so "nk.bin" is Kernel although
		/// its .bin extension would otherwise mean PIC. A name with a directory prefix, such as
		/// "dir\nk.bin", fails those whole-string checks and becomes PIC. All comparisons ignore
		/// case.
		/// </summary>
		public static UpdateFileType GetFileType(string fileName)
		{
			if (String.Compare(fileName, "nk.bin",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.Kernel;
			else if (String.Compare(fileName, "nklx.bin",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.Kernel;
			else if (String.Compare(fileName, "dnklx.bin",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.Kernel;
			else if (String.Compare(Path.GetExtension(fileName), ".ver",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.Version;
			else if (String.Compare(Path.GetExtension(fileName), ".bin",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.PIC;
			else if (String.Compare(Path.GetExtension(fileName), ".ldr",
				StringComparison.OrdinalIgnoreCase) == 0)
				return UpdateFileType.DSP;
			return UpdateFileType.Unknown;
		}

	}
}
