using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Panels
{
    /// <summary>
    /// Base class for the dockable AR instrument panels. It holds the instrument the panel shows
    /// and runs DisposeMain before the panel's child controls are disposed.
    /// </summary>
    public class ArPanelBase : DockCntrlBase, ISpecialDispose
    {
        private const string KeyStr = "ArPanelBase";

        private readonly IInstrumentAr arInstrument;

        private IContainer components;

        private SpecialDisposer specialDisposer;

        /// <summary>
        /// Designer constructor; Instrument stays null.
        /// </summary>
        public ArPanelBase()
            : base(KeyStr)
        {
            AddSpecialDisposer();
        }

        public ArPanelBase(string key, IInstrumentAr instrument)
            : base(key)
        {
            arInstrument = instrument;
            AddSpecialDisposer();
        }

        protected IInstrumentAr Instrument
        {
            get { return arInstrument; }
        }

        private void AddSpecialDisposer()
        {
            components = new Container();

            //	NOTE:	The special disposer calls our Disposing code "just before"
            //			the controls that comprise our composite UI get shutdown.
            specialDisposer = new SpecialDisposer(components, this);
        }

        /// <summary>
        /// Subclasses detach their instrument listeners here; it runs before the child controls
        /// are torn down.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
        }

        public virtual void SpecialDispose(bool disposing)
        {
            DisposeMain(disposing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }
    }
}
