using System.ComponentModel;

namespace CalroVex.Utils
{
    /// <summary>
    /// Base for document tabs that can print and preview themselves. Print and PrintPreview go
    /// to OnPrint and OnPrintPreview, which show their own dialogs.
    /// </summary>
    public abstract class PrintableDocTabBase : DocTabBase
    {
        protected PrintableDocTabBase(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
        }

        [Browsable(false)]
        public override bool CanPrint
        {
            get { return true; }
        }

        public override void Print(bool showPrintDialog)
        {
            OnPrint();
        }

        public override void PrintPreview()
        {
            OnPrintPreview();
        }

        public abstract void OnPrint();

        public abstract void OnPrintPreview();
    }
}
