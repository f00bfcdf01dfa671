namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.DISPlay.WINDow.TEXT.DATA.FMSD.DATA {
    using System;
    
    
    /// <summary>
    ///<para>Sets or queries the most significant digit for the numerical string in the word
    ///set as the text data to be displayed.</para>
    ///</summary>
    public class DATAClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal DATAClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // If this lookup throws a null reference, _behavior stays null and every member of
                // this class fails when called.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("DISPlay:WINDow:TEXT:DATA:FMSD:DATA")).Resource));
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
                // Index 0 is the command syntax and index 1 the query syntax; Invoke below uses
                // the same numbering.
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
        /// <param name="mostSignificantDigit" type="double">
        ///Sets the most significant digit. It determines what magnitude the numerical string is
        ///adjusted to be displayed at the upper left of the frame. The setting data can take any integer
        ///value in the range from -1E+20 to +1E+20Ã¢ÂÂ When you set the infinite value +INF in the command, the
        ///largest zone is selected. When you set the infinite value -INF, the smallest zone is selected.
        ///</param>
        public virtual void Command(uint TEXT_num_, double mostSignificantDigit) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_,
                    mostSignificantDigit};
            // The block number comes first and the digit second; the order must match the command
            // syntax's parameter list.
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Command for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="mostSignificantDigit" type="double">
        ///Sets the most significant digit. It determines what magnitude the numerical string is
        ///adjusted to be displayed at the upper left of the frame. The setting data can take any integer
        ///value in the range from -1E+20 to +1E+20Ã¢ÂÂ When you set the infinite value +INF in the command, the
        ///largest zone is selected. When you set the infinite value -INF, the smallest zone is selected.
        ///</param>
        public virtual void Command(object TEXT_num_, double mostSignificantDigit) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // DBNull is turned into a real null before sending so that a database-style empty
            // value is passed as null; any other object, including plain null, goes through
            // unchanged.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2,
                    mostSignificantDigit};
            // The block number is not checked against 1 to 8 here; range checking is left to the
            // instrument.
            _behavior.Invoke(0, parameters);
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="uint">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="mostSignificantDigit" type="double">
        ///Queries the most significant digit. It determines what magnitude the numerical string is adjusted
        ///to be displayed at the upper left of the frame. The setting data can take any integer value in
        ///the range from -1E+20 to +1E+20Ã¢ÂÂ The query will return the setting value of the specified TEXT_num.
        ///</param>
        public virtual void Query(uint TEXT_num_, out double mostSignificantDigit) {
            object[] parameters;
            parameters = new object[] {
                    TEXT_num_};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // The query takes the block number as its only parameter and reads one double; the
            // cast throws if the result is not a boxed double.
            mostSignificantDigit = ((double)(results[0]));
        }
        
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="TEXT_num_" type="object">
        ///Sets a number (1 to 8) indicating which block to be executed.
        ///</param>
        /// <param name="mostSignificantDigit" type="double">
        ///Queries the most significant digit. It determines what magnitude the numerical string is adjusted
        ///to be displayed at the upper left of the frame. The setting data can take any integer value in
        ///the range from -1E+20 to +1E+20Ã¢ÂÂ The query will return the setting value of the specified TEXT_num.
        ///</param>
        public virtual void Query(object TEXT_num_, out double mostSignificantDigit) {
            object text_num_2;
            text_num_2 = TEXT_num_;
            // DBNull maps to null before sending, as in the command overload.
            if ((TEXT_num_ == System.DBNull.Value)) {
                text_num_2 = null;
            }
            object[] parameters;
            parameters = new object[] {
                    text_num_2};
            object[] results;
            results = _behavior.Invoke(1, parameters);
            // Same single-double result handling as the uint overload.
            mostSignificantDigit = ((double)(results[0]));
        }
    }
}
