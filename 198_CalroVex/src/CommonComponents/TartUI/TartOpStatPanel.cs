/*
 * Base for panels that show an operation id. Each Tick resets opId to noOp, registers TD in the
 * SuperTart value table if absent, then reads the entry's integer as an OpId. Derived panels call
 * base.Tick and then format opId.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using AresLink;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using ISLCode;
    using BaseOp = CalroVex.ISLCode.BaseOp;
    using Utils;

    public class TartOpStatPanel : TriosStatBarPanel
    {
        /// <summary>
        /// Holds the last value read. It is reset to noOp at the start of each tick that has an
        /// instrument, and stays noOp if the entry is not a TartValue.
        /// </summary>
        protected BaseOp.OpId opId;

        public TocDef TD { get; set; }

        public TartOpStatPanel(TocDef td, IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
            this.TD = td;
        }

        public override void Tick()
        {
            if (TartInstrument != null)
            {
                this.opId = BaseOp.OpId.noOp;
                if (!TartInstrument.SuperTart.TartDic.HasKey(this.TD))
                {
                    // Registers the id on first use so this read and later ticks find it.
                    TartInstrument.SuperTart.TartDic.Add(this.TD, true);
                }

                if (TartInstrument.SuperTart.TartDic.HasKey(this.TD))
                {
                    var o = TartInstrument.SuperTart.TartDic[this.TD] as TartValue;
                    if (o != null)
                    {
                        this.opId = (BaseOp.OpId)o.GetInt();
                    }
                }
            }
        }
    }
}
