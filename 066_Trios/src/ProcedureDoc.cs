/*
 * Procedure document type for the application, built on ProcedureDocBase. It supplies its own view
 * factory and 16-pixel icon, and it refuses every request to remove views. Only the parameterless
 * constructor runs AddDefaultViews, which currently adds nothing.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios
{
    public class ProcedureDoc : ProcedureDocBase
    {
        /// <summary>
        /// The constructors that take an instrument pass straight to the base class and skip
        /// AddDefaultViews.
        /// </summary>
        public ProcedureDoc()
        {
            AddDefaultViews();
        }

        public ProcedureDoc(IInstrument instrument)
            : base(instrument)
        {
        }

        public ProcedureDoc(IInstrument instrument, IProcedure procedure)
            : base(instrument, procedure)
        {
        }

        public override System.Drawing.Image Image16
        {
            get
            {
                return Properties.Resources.notebook_edit16;
            }
        }

        /// <summary>
        /// Returns a new TriosAppViewFactory on every call rather than caching one.
        /// </summary>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return new TriosAppViewFactory();
        }

        /// <summary>
        /// This and the two overrides below return false unconditionally, so views can never be
        /// removed from this document.
        /// </summary>
        public override bool CanRemoveAllViews()
        {
            return false;
        }

        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveView(IAppViewSettings view)
        {
            return false;
        }

        public override void CreateDefaultViews()
        {
            AddDefaultViews();
        }

        private void AddDefaultViews()
        {
        }
    }
}
