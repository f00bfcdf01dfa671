/*
 * Wraps one register of the shared tart database as a list item. The constructor adds the ID to
 * tart.Regs, and every member then looks the live RegValue up again through Reg instead of keeping
 * it, so the text shown follows the database. Reads of the cast, the segment count and the value
 * text take one per-item lock, and ToString builds one display line from them.
 */
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.AresLog.AresLogControls
{
    public class RegListItemEx
    {
        private ISuperTartDB tart;
        /// <summary>
        /// Always zero, so ValueStr always asks ValueString for view 0.
        /// </summary>
        private const int iViewId = 0;

        private readonly object lockFlag = new object();

        public RegListItemEx(int ireg, string vName, ISuperTartDB superTart)
        {
            this.tart = superTart;
            this.ID = ireg;
            this.VarName = vName;
            // Registers the ID with the database's register collection, which Reg later indexes by
            // the same ID.
            this.tart.Regs.Add(ID);
        }

        public override string ToString()
        {
            lock (lockFlag)
            {
                // With no variable name, ID 5 gives "5 (cast,0) = value"; the middle number is the
                // literal 0, not iViewId.
                if (string.IsNullOrEmpty(VarName))
                    return string.Format("{0} ({1},{2}) = {3}", Reg.ID, Reg.TC, 0, ValueStr);

                // With VarName "speed" the name is placed first: "speed 5 (cast,0) = value".
                return string.Format("{4} {0} ({1},{2}) = {3}", Reg.ID, Reg.TC, 0, ValueStr, VarName);
            }
        }

        public bool ZapRegister()
        {
            System.Diagnostics.Trace.WriteLine("Zap:" + this?.ToString());
            Reg.KillReg();
            return true;
        }

        public bool RefreshRegister()
        {
            Reg.RefreshReg();
            return true;
        }

        public int ID { get; set; }
        public string VarName { get; set; }
        public bool HexFlag { get; set; }
        public RegValue Reg
        {
            get { return tart.Regs[ID]; }
        }
        public TartCast TC
        {
            get
            {
                lock (lockFlag)
                    return Reg.TC;
            }
        }

        public int Cnt
        {
            get
            {
                lock (lockFlag)
                    return Reg.SegCnt;
            }
        }

        public string ValueStr
        {
            get
            {
                lock (lockFlag)
                    return Reg.ValueString(HexFlag, iViewId);
            }
        }
        public bool ChangeFlag { get { return Reg.ChangeFlag; } set { Reg.ChangeFlag = value; } }
    }
}
