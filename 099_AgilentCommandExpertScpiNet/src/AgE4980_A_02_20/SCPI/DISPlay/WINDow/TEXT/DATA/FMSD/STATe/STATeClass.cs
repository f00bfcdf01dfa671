namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT.DATA.FMSD.STATe {
    using System;
    
    
    /// <summary>
    ///<para>Sets or queries whether to display the FMSD-formatted numerical string of the
    ///text data. Even if the setting value is ON, however, the text data of ASCII string is always
    ///displayed on the LCD.</para>
    ///</summary>
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A swallowed null reference leaves _behavior null, so later calls fail at first
                // use instead of here.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("DISPlay:WINDow:TEXT:DATA:FMSD:STATe")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the command.
        ///</summary>
        /// <value type="int">
        ///The timeout for the command, in ms.
        ///</value>
        public virtual int CommandTimeout {
            get {
                // Syntaxes[0] is the command form and Syntaxes[1] the query form, matching the
                // Invoke indexes used below.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the query.
        ///</summary>
        /// <value type="int">
        ///The timeout for the query, in ms.
        ///</value>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="uint">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="bool">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(uint TEXT_num_, bool boolean) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_,
                    boolean};
            // Block number first, then the state value; the bool, int and string overloads differ
            // only in how the state is typed.
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="uint">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="int">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(uint TEXT_num_, int boolean) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_,
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="uint">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="string">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(uint TEXT_num_, string boolean) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_,
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="bool">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(object TEXT_num_, bool boolean) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // DBNull becomes null before sending; any other object, including null, is passed
            // unchanged as the block number.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2,
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="int">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(object TEXT_num_, int boolean) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // Same DBNull to null mapping as the bool overload.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2,
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="string">
        ///Enables or disables display of the FMSD-formatted numerical string.
        ///</param>
        public virtual void Command(object TEXT_num_, string boolean) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // Same DBNull to null mapping as the other object overloads.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2,
                    boolean};
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="uint">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="bool">
        ///Is the FMSD-formatted numerical string displayed?
        ///</param>
        public virtual void Query(uint TEXT_num_, out bool boolean) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // One bool result is expected; the cast throws if the instrument reply did not come
            // back as a boxed bool.
            boolean = ((bool)(results[0]));
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="boolean" type="bool">
        ///Is the FMSD-formatted numerical string displayed?
        ///</param>
        public virtual void Query(object TEXT_num_, out bool boolean) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // DBNull becomes null before the query is sent.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // Same bool cast as the uint overload.
            boolean = ((bool)(results[0]));
        }
    }
}
