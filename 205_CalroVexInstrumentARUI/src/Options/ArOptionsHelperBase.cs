/*
 * Base for an options sub-form descriptor that supplies the header text, image and panel for one
 * options page, keeps the instrument it was built for, and owns the ArOptionsBase control behind
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Options
{
    internal abstract class ArOptionsHelperBase : IOptionSubForm
    {
        protected ArOptionsHelperBase() { }
        protected ArOptionsHelperBase(IInstrumentAr instrument)
        {
            Instrument = instrument;
        }

        public abstract string ComboListString { get; }
        public abstract Image PictureHeader { get; }
        public abstract string LabelHeader { get; }

        public abstract Panel OptionForm { get; }

        protected IInstrumentAr Instrument { get; private set; }
        
        protected ArOptionsBase Form { get; set; }

        /// <summary>
        /// Disposes the form of this sub form when the dialog is closed.
        /// </summary>
        public virtual void DialogClosed()
        {
            // A second call finds Form null and does nothing.
            if (Form != null)
            {
                Form.Dispose();
                Form = null;
            }
        }
    }
}
