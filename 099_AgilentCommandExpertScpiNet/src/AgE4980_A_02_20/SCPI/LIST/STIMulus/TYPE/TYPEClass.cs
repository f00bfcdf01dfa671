namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.TYPE {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Wraps LIST:STIMulus:TYPE, whose command takes two strings and whose query returns two.
    /// </summary>
    public class TYPEClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal TYPEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A failed lookup leaves _behavior null, so every member below throws when used.
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("LIST:STIMulus:TYPE"));
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(resroot.Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        ///Sets the command timeout property for all SCPI commands that 
        ///exist in this class, and for all command classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the two-argument command syntax used by Command.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Sets the query timeout property for all SCPI queries that 
        ///exist in this class, and for all query classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int QueryTimeout {
            get {
                // Index 1 is the query syntax used by Query.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Use LIST:STIMulus:TYPE command to define which stimulus parameter 
        ///to sweep in the condition of List sweep. In the SINGLE MODE, 
        ///1st and 2nd stimulus types are defined, and then 1st stimulus 
        ///parameters are swept. In the MIXED MODE, 1st, 2nd, and 1st&2nd 
        ///stimulus types are defined. The 1st and 2nd defines which 
        ///stimulus parameter will be swept in primary sweep dimension 
        ///and the 1st&2nd stimulus parameter is swept in secondary sweep 
        ///dimension. IF the same stimulus type is select for both first 
        ///and second stimulus, UNSWEEP is set to second stimulus, and 
        ///IF the first stimulus type is set to UNSWEEP, the second stimulus 
        ///is set to UNSWEEP automatically. See below table for meanings 
        ///of setting values. In order to check the sweeping parameter, 
        ///use LIST:MODE? command. In order to check the stimulus parameter 
        ///setting for each sweeping point, use LIST:STIMulus:DATA? command. 
        ///Frequency Stimulus Type First stimulus type Second Stimulus 
        ///Type OPTion 001,002 or 003 UNSWEEP FREQuency D - Y UNSWEEP 
        ///LVL - Y FREQuency D - Y LVL - Y BIAS - Y FREQuency D - Y LVL 
        ///- Y R - Y FREQuency D - Y LVL - Y CP - Y FREQuency D - Y LVL 
        ///- Y CS - Y FREQuency D - Y LVL - Y LP - Y FREQuency D - Y LVL 
        ///- Y LS - Y Signal Level, Bias, and Mechanical Stimulus Type 
        ///First stimulus type Second Stimulus Type OPTion 001,002 or 
        ///003 UNSWEEP FREQuency - Y LVL - Y LVL - Y FREQuency - Y LVL 
        ///- Y BIAS - Y LVL - Y R - Y LVL - Y CP - Y LVL - Y CS - Y LVL 
        ///- Y LP - Y LVL - Y LS - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y BIAS - Y R - Y CP - Y CS - 
        ///Y LP - Y LS - Y F-FORCE - Y DP - Y SSTRESS - Y LNLOSS - Y SN/ZQ 
        ///- Y MO/LG - Y DTHETA - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y Resistance Stimulus Type 
        ///First stimulus type Second Stimulus Type OPTion 001,002 or 
        ///003 UNSWEEP FREQuency - Y LVL - Y LVL - Y FREQuency - Y LVL 
        ///- Y BIAS - Y LVL - Y R - Y LVL - Y CP - Y LVL - Y CS - Y LVL 
        ///- Y LP - Y LVL - Y LS - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y BIAS - Y R - Y CP - Y CS - 
        ///Y LP - Y LS - Y F-FORCE - Y DP - Y SSTRESS - Y LNLOSS - Y SN/ZQ 
        ///- Y MO/LG - Y DTHETA - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y Capacitance Stimulus Type 
        ///First stimulus type Second Stimulus Type OPTion 001,002 or 
        ///003 UNSWEEP FREQuency - Y LVL - Y LVL - Y FREQuency - Y LVL 
        ///- Y BIAS - Y LVL - Y R - Y LVL - Y CP - Y LVL - Y CS - Y LVL 
        ///- Y LP - Y LVL - Y LS - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y BIAS - Y R - Y CP - Y F-FORCE 
        ///- Y DP - Y SSTRESS - Y CS - Y LNLOSS - Y SN/ZQ - Y LP - Y MO/LG 
        ///- Y LS - Y DTHETA - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y Inductance Stimulus Type 
        ///First stimulus type Second Stimulus Type OPTion 001,002 or 
        ///003 UNSWEEP FREQuency - Y LVL - Y LVL - Y FREQuency - Y LVL 
        ///- Y BIAS - Y LVL - Y R - Y LVL - Y CP - Y LVL - Y CS - Y LVL 
        ///- Y LP - Y LVL - Y LS - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y BIAS - Y R - Y CP - Y CS - 
        ///Y LP - Y F-FORCE - Y DP - Y SSTRESS - Y LS - Y LNLOSS - Y SN/ZQ 
        ///- Y MO/LG - Y DTHETA - Y F-force - Y DP - Y SSTress - Y LNLOSS 
        ///- Y SN/ZQ - Y MO/LG - Y DTHETA - Y The MEANING of SINGLE/MIXED 
        ///(nothing) DISPLAY ACTUAL 1st STIMULUS TYPE 2nd STIMULUS TYPE 
        ///SINGLE FREQ F UNSWEEP MIXED F F F L F BIAS F R F Cp F Cs F 
        ///Lp F Ls F f-force F DpF SS F Lnloss F Sn/Zq F MO/LG F DTHETA 
        ///F FORCE F DpF SS F Lnloss F Sn/Zq F MO/LG F DTHETA F DISPLACEMENT 
        ///F DpF SS F Lnloss F Sn/Zq F MO/LG F DTHETA F STRESS F DpF SS 
        ///F Lnloss F Sn/Zq F MO/LG F DTHETA F LEVEL F F F F F BIAS L R 
        ///L Cp L Cs L Lp L Ls L f-force L DpL SS L Lnloss L Sn/Zq L MO/LG 
        ///L DTHETA L FORCE L DpL SS L Lnloss L Sn/Zq L MO/LG L DTHETA 
        ///L DISPLACEMENT L DpL SS L Lnloss L Sn/Zq L MO/LG L DTHETA L 
        ///STRESS L DpL SS L Lnloss L Sn/Zq L MO/LG L DTHETA L R FREQ 
        ///R f-force R DpR SS R Lnloss R Sn/Zq R MO/LG R DTHETA R FORCE 
        ///R DpR SS R Lnloss R Sn/Zq R MO/LG R DTHETA R DISPLACEMENT 
        ///R DpR SS R Lnloss R Sn/Zq R MO/LG R DTHETA R STRESS R DpR SS 
        ///R Lnloss R Sn/Zq R MO/LG R DTHETA BIAS Cp:CS R BIAS Cs:CS R 
        ///BIAS Lp:LS R BIAS Ls:LS R BIAS FORCE BIAS SS BIAS CASE:Cp:Cs 
        ///DISPLAY ACTUAL 1st STIMULUS TYPE 2nd STIMULUS TYPE SINGLE FREQ 
        ///   f F UNSWEEP MIXED f CASE:Lp f CASE:Lp LS   f BIAS   f f-force 
        ///  f CASE:Cp,Cs F-force DS f SS   f CASE:Lp,Ls CASE:Cp,Cs f DISPLACEMENT    
        ///f*2 DpCASE:Cp,Cs F SS f*4 DpCASE:Lp,Ls F STRESS f f*2 SSCASE:Cp,Cs 
        ///f*4SS CASE:Lp,Ls f LEVEL    L F   F LS    L BIAS    F f-force 
        /// L CASE:Cp,Cs F-force L*2 CASE:Cp,Cs CASE:Lp,Ls L DISPLACEMENT 
        /// L*2 DpCASE:Cp,Cs L*2 CASE:Cp,Cs L*4 DpCASE:Lp,Ls L*4 CASE:Lp,Ls 
        ///L STRESS L*2 SSCASE:Cp,Cs L*4 SSCASE:Lp,Ls R R   R LS    R 
        ///BIAS    R f-force  R CASE:Cp,Cs F-force R DpCASE:Cp,Cs DISPLACEMENT 
        ///R SS SSCASE:Cp,Cs R STRESS R SSCASE:Lp,Ls CASE:Lp,Ls C F F 
        /// F LS F      F BIAS      F f-force     F CASE:Cp,Cs F-force 
        ///F DpCASE:Cp,Cs DISPLACEMENT F SSCASE:Cp,Cs F STRESS F SSCASE:Lp,Ls 
        ///CASE:Lp,Ls C CASE:Cp F CASE:Cp LS     CASE:Cp F CASE:Cp BIAS    
        /// F CASE:Cp f-force F CASE:Cp CASE:Cp,Cs F-force CASE:Cp F CASE:Cp 
        /// DpCASE:Cp,Cs DISPLACEMENT F CASE:Cp 2*DpCASE:Cp,Cs F CASE:Cp 
        /// SSCASE:Cp,Cs F STRESS F CASE:Cp 2*SSCASE:Cp,Cs C Cs CASE:Cs 
        /// F Cs LS     CASE:Cs  F Cs BIAS    F CASE:Cs f-force F CASE:Cs CASE:Cp,Cs 
        ///F-force CASE:Cs F Cs DpCASE:Cp,Cs DISPLACEMENT F CASE:Cs 2*DpCASE:Cp,Cs 
        ///F CASE:Cs SSCASE:Cp,Cs F STRESS F CASE:Cs 2*SSCASE:Cp,Cs L 
        ///Lp CASE:Lp F Lp LS     CASE:Lp  F Lp BIAS    F CASE:Lp f-force 
        /// F CASE:Ls CASE:Lp,Ls F-force CASE:Lp F Lp DpCASE:Lp,Ls DISPLACEMENT 
        /// F CASE:Lp 4*DpCASE:Lp,Ls F CASE:Cp SSCASE:Lp,Ls F STRESS F 
        /// CASE:Lp 4*SSCASE:Lp,Ls L Ls CASE:Ls F Ls LS     CASE:Ls  F 
        /// Ls BIAS    F CASE:Ls f-force F CASE:Ls CASE:Lp,Ls F-force CASE:Ls 
        /// F Ls DpCASE:Lp,Ls DISPLACEMENT F CASE:Ls 4*DpCASE:Lp,Ls F CASE:Ls 
        /// SSCASE:Lp,Ls F STRESS F CASE:Ls 4*SSCASE:Lp,Ls I J K L DISPLAY 
        /// I:ACTUAL 1ST STIMULUS TYPE J:ACTUAL 2ND STIMULUS TYPE K:SINGLE/MIXED 
        /// LS_STMXMOD?
        ///</summary>
        public virtual void Command(string firstStimulusParameter, // Alt: first stimulus'sElectrical stimulus parameter forthe test. R: blankor resistanceCs: blankor capacitance Cp: or capacitance Ls: blankor inductance Lp: or 
                    string secondStimulusParameter // Alt: second stimulus'sElectrical stimulus parameter forthe test. R: blankor resistanceCs: blankor capacitance Cp: or capacitance Ls: blankor inductance Lp: or 
                ) {
            object[] argValues;
            object[] argValues0 = new object[2];
            // Argument order is fixed: first stimulus in slot 0, second in slot 1.
            argValues0[0] = firstStimulusParameter;
            // The instrument may override the second value: the same type as the first, or a first
            // of UNSWEEP, forces the second to UNSWEEP, so read back to confirm.
            argValues0[1] = secondStimulusParameter;
            argValues = argValues0;
            // Sending this and then immediately LIST:MODE? can make the parser report an error for
            // some combinations.
            _behavior.Invoke(0, argValues);
        }
        
        /// <summary>
        ///Use LIST:STIMulus:TYPE? query to return the list of sweeping 
        ///parameter. Return value, such as SINGLE,FREQ or SINGLE,BIAS. 
        ///First returned value is 1st stimulus type, and not defined 
        ///in MIXED mode. Second is SINGLE or MIXED mode. If MIXED mode, 
        ///three returned values are separated by commma, and the third 
        ///returned value is 2nd stimulus type.There is a returned value 
        ///combination which issue error at LIST:MODE? query, so that 
        ///SCPI command parser return error when LIST:MODE? that has 
        ///been executed right after this command.
        ///</summary>
        public virtual void Query(out string firstStimulusParameter, // Alt: first stimulus'sElectrical stimulus parameter forthe test. R: blankor resistanceCs: blankor capacitance Cp: or capacitance Ls: blankor inductance Lp: or 
                    out string secondStimulusParameter // Alt: second stimulus'sElectrical stimulus parameter forthe test. R: blankor resistanceCs: blankor capacitance Cp: or capacitance Ls: blankor inductance Lp: or 
                ) {
            object[] argValues = new object[0];
            // The reply is split into exactly two strings by the syntax; the casts assume both
            // slots hold strings.
            object[] retValues = _behavior.Invoke(1, argValues);
            // Slot 0 is the first stimulus type per the syntax definition, not per the raw reply
            // order described above.
            firstStimulusParameter = ((string)(retValues[0]));
            secondStimulusParameter = ((string)(retValues[1]));
        }
    }
}
