/*
 * Builds the inner levels of a navigation tree over an instrument's SCPI command model. Each class
 * stands for one level of a colon-separated command path and holds its child levels. Every
 * constructor hands the ISource it received to each child constructor, so one source flows down
 * the whole tree, and the leaf classes use it to look up their own node. All children are created
 * inside the constructor and stored in fields that are never reassigned, so building a parent also
 * builds and resolves every level below it. The public getters only return those stored objects
 * and do no work of their own.
 */
using Agilent.CommandExpert.InstrumentAbstraction;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD {
    /// <summary>
    /// Groups the LOAD children. Both children are built eagerly in the constructor from the same
    /// source, so each getter returns the same instance every time.
    /// </summary>
    public class LOADClass
    {
        /// <summary>
        /// Three distinct classes named EXECuteClass exist, under LOAD, OPEN and SHORt. The full
        /// namespace here is what selects the LOAD variant, which resolves
        /// CORRection:SPOT:LOAD:EXECute.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.EXECute.EXECuteClass _EXECuteField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.STANdard.STANdardClass _STANdardField;

        /// <summary>
        /// Construction never throws for a missing node, because each child swallows its lookup
        /// failure; errors only appear on first use.
        /// </summary>
        internal LOADClass(ISource rh)
        {
            // rh is not checked for null here. A null source makes the child's GetNode call throw
            // NullReferenceException inside its own try, which the child catches, so the children
            // still get built and their members throw on first use.
            _EXECuteField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.EXECute.EXECuteClass(rh);
            _STANdardField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.STANdard.STANdardClass(rh);
        }
        /// <summary>
        /// Because the getter is virtual, a derived class may return a different object, but the
        /// field itself still holds the instance created in the constructor.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.EXECute.EXECuteClass EXECute
        {
            get {
                return  _EXECuteField;
            }
        }
        /// <summary>
        /// STANdard appears only under LOAD among the three spot nodes. Its commands take a spot
        /// number followed by primary and secondary reference values.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.LOAD.STANdard.STANdardClass STANdard
        {
            get {
                return  _STANdardField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.OPEN {
    /// <summary>
    /// Exposes only EXECute, because this level has no STANdard child, unlike LOAD.
    /// </summary>
    public class OPENClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.OPEN.EXECute.EXECuteClass _EXECuteField;

        internal OPENClass(ISource rh)
        {
            // This EXECuteClass resolves CORRection:SPOT:OPEN:EXECute. It shares its name with the
            // LOAD and SHORt classes, and only the namespace written in this line tells them
            // apart.
            _EXECuteField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.OPEN.EXECute.EXECuteClass(rh);
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.OPEN.EXECute.EXECuteClass EXECute
        {
            get {
                return  _EXECuteField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.SHORt {
    /// <summary>
    /// Has the same shape as OPENClass: one eagerly built EXECute child for spot short correction,
    /// and no STANdard child.
    /// </summary>
    public class SHORtClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.SHORt.EXECute.EXECuteClass _EXECuteField;

        internal SHORtClass(ISource rh)
        {
            // The lookup of CORRection:SPOT:SHORt:EXECute happens here, when this object is
            // constructed, and not when EXECute is first read.
            _EXECuteField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.SHORt.EXECute.EXECuteClass(rh);
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.SPOT.SHORt.EXECute.EXECuteClass EXECute
        {
            get {
                return  _EXECuteField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE {
    /// <summary>
    /// Builds CHANnel and then DATA from the same source; neither depends on the other, so their
    /// order has no effect.
    /// </summary>
    public class USEClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.CHANnel.CHANnelClass _CHANnelField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.DATAClass _DATAField;

        /// <summary>
        /// Constructing USE builds CHANnel and DATA, and DATA in turn builds MULTi and SINGle. That
        /// makes three node lookups in total: CHANnel, MULTi and SINGle; DATAClass itself resolves
        /// no node.
        /// </summary>
        internal USEClass(ISource rh)
        {
            _CHANnelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.CHANnel.CHANnelClass(rh);
            _DATAField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.DATAClass(rh);
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.CHANnel.CHANnelClass CHANnel
        {
            get {
                return  _CHANnelField;
            }
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.DATAClass DATA
        {
            get {
                return  _DATAField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA {
    /// <summary>
    /// MULTi is the channel-keyed variant and SINGle the variant without a channel; both are
    /// created once and shared.
    /// </summary>
    public class DATAClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.MULTi.MULTiClass _MULTiField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.SINGle.SINGleClass _SINGleField;

        /// <summary>
        /// A NullReferenceException in the MULTi lookup is caught inside MULTiClass, so SINGle is
        /// still constructed even when the MULTi node is missing.
        /// </summary>
        internal DATAClass(ISource rh)
        {
            _MULTiField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.MULTi.MULTiClass(rh);
            _SINGleField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.SINGle.SINGleClass(rh);
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.MULTi.MULTiClass MULTi
        {
            get {
                return  _MULTiField;
            }
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CORRection.USE.DATA.SINGle.SINGleClass SINGle
        {
            get {
                return  _SINGleField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CURRent {
    /// <summary>
    /// Holds the single LEVel child for the current settings.
    /// </summary>
    public class CURRentClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CURRent.LEVel.LEVelClass _LEVelField;

        internal CURRentClass(ISource rh)
        {
            // LEVel resolves CURRent:LEVel. Its Command overloads accept a bare double, a double
            // paired with a unit string, or a string.
            _LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CURRent.LEVel.LEVelClass(rh);
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CURRent.LEVel.LEVelClass LEVel
        {
            get {
                return  _LEVelField;
            }
        }
    }
}

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay {
    /// <summary>
    /// Creates all five display children at once, so each node's lookup runs when this object is
    /// created rather than on first access.
    /// </summary>
    public class DISPlayClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.CCLear.CCLearClass _CCLearField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.ENABle.ENABleClass _ENABleField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.LINE.LINEClass _LINEField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.PAGE.PAGEClass _PAGEField;

        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.WINDowClass _WINDowField;

        internal DISPlayClass(ISource rh)
        {
            _CCLearField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.CCLear.CCLearClass(rh);
            _ENABleField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.ENABle.ENABleClass(rh);
            _LINEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.LINE.LINEClass(rh);
            _PAGEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.PAGE.PAGEClass(rh);
            _WINDowField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.WINDowClass(rh);
        }
        /// <summary>
        /// Returns the object built at construction, so reading this getter never triggers a lookup
        /// of DISPlay:CCLear.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.CCLear.CCLearClass CCLear
        {
            get {
                return  _CCLearField;
            }
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.ENABle.ENABleClass ENABle
        {
            get {
                return  _ENABleField;
            }
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.LINE.LINEClass LINE
        {
            get {
                return  _LINEField;
            }
        }
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.PAGE.PAGEClass PAGE
        {
            get {
                return  _PAGEField;
            }
        }
        /// <summary>
        /// WINDow is the last of the five children to be built. All five getters are plain field
        /// reads, so they are cheap to call repeatedly.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.WINDowClass WINDow
        {
            get {
                return  _WINDowField;
            }
        }
    }
}
