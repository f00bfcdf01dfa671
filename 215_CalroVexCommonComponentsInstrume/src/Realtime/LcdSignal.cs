/*
 * Describes one of ten display slots and pushes its definition and value into an ISuperTartDB. A
 * slot is built from a Scalar, from a TocDef, or as a static label, and the constructor used sets
 * the TdId that later decides what is sent. PushDefinition sends the name, units, format, scale,
 * offset and object id. UpdateValue then refreshes Value from a ScalarBucket and raises
 * ChangeFlag, and PushValue sends the value and clears the flag.
 */
using System;

using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    internal class LcdSignal
    {
        /// <summary>
        /// PushDefinition treats only TdValueSt through TdValueSt + SignalCount - 1 as value slots,
        /// which is ten ids.
        /// </summary>
        internal const int SignalCount = 10;
        /// <summary>
        /// UpdateValue stores this as Value when the scalar's number is NaN or infinite, so a
        /// finite float is always written.
        /// </summary>
        internal const float lcdNaN = -3.321e+38f;

        /// <summary>
        /// These are block bases. A slot's own object is its base plus Index, so signal 3 writes
        /// its name to TdNameSt + 3 and its scale to TdScaleSt + 3.
        /// </summary>
        private const TocDef TdNameSt   = (TocDef)6900;
        private const TocDef TdUnitSt   = (TocDef)6920;
        private const TocDef TdFmtSt    = (TocDef)6940;
        private const TocDef TdObjIdSt  = (TocDef)6960;
        private const TocDef TdScaleSt  = (TocDef)6980;
        private const TocDef TdOffsetSt = (TocDef)7000;
        private const TocDef TdValueSt  = (TocDef)7020;

        /// <summary>
        /// Every other constructor starts from these defaults. ChangeFlag starts true, so the first
        /// PushValue sends whenever TdId is sendable.
        /// </summary>
        internal LcdSignal( int index)
        {
            Index = index;
            ScalarId = Guid.Empty;
            Scale = 1f;
            Offset = 0f;
            TdId = TocDef.TdNull;
            NameStr = string.Empty;
            UnitStr = string.Empty;
            FormatStr = string.Empty;
            Value = 0f;
            ChangeFlag = true;
            AliasFlag = false;
        }

        /// <summary>
        /// Binds the slot to a scalar and gives it its own value slot, so index 2 gets TdValueSt +
        /// 2. Name, units and format are filled only when the scalar has a variable; otherwise they
        /// stay empty.
        /// </summary>
        internal LcdSignal( int index, Scalar scalarRef) : this( index)
        {
            ScalarId = scalarRef.Id;
            TdId = (TocDef)( TdValueSt + Index);
            if( scalarRef.VariableId != Guid.Empty){
                Variable var = VariablesManager.Instance.FindVariable( scalarRef.VariableId);
                IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                NameStr = var.GetCurrentName( prefs);
                UnitStr = var.GetCurrentUnits( prefs);
                string converterType = var.UnitType.ConverterType;
                string unitPref = prefs.Find( converterType);
                FormatStr = GetFormatString( ScalarId, converterType, unitPref);
            }
        }

        /// <summary>
        /// This builds a static label. TdId -1 is skipped by PushValue and lies outside
        /// PushDefinition's value range, so Value is stored but never pushed. The parameterless
        /// GetFormatString returns an empty format.
        /// </summary>
        internal LcdSignal( int index, string nameStr = "", string unitsStr = "", double dVal = 0.0,
                            double scale = 1.0, double offset = 0.0) : this( index)
        {
            TdId = (TocDef)(-1);
            NameStr = nameStr;
            UnitStr = unitsStr;
            Value = (float)dVal;
            Scale = (float)scale;
            Offset = (float)offset;

            FormatStr = GetFormatString();
        }

        /// <summary>
        /// Shows an instrument TocDef directly. An empty name falls back to td's name and empty
        /// units fall back to "---".
        /// </summary>
        internal LcdSignal( int index, TocDef td, string nameStr = "", string unitsStr = "",
                            double scale = 1.0, double offset = 0.0) : this( index)
        {
            TdId = td;
            NameStr = String.IsNullOrEmpty( nameStr) ? td.ToString() : nameStr;
            UnitStr = String.IsNullOrEmpty( unitsStr) ? "---" : unitsStr;
            Scale =  (float)scale;
            Offset = (float)offset;
            FormatStr = GetFormatString( td);
        }

        public readonly int Index;

        public TocDef TdId
        {
            get; private set;
        }

        public float Scale
        {
            get; set;
        }

        public float Offset
        {
            get; private set;
        }

        public float Value
        {
            get; private set;
        }

        public string NameStr
        {
            get; internal set;
        }

        public string UnitStr
        {
            get; private set;
        }

        public string FormatStr
        {
            get; private set;
        }

        public Guid ScalarId
        {
            get; private set;
        }

        public bool AliasFlag
        {
            get; set;
        }

        public bool ChangeFlag
        {
            get; private set;
        }

        public override string ToString()
        {
            return "Signal" + Index.ToString() +" td:" + TdId.ToString() + " " + NameStr + " [" + UnitStr + "]  = " + Value.ToString() + " <" + FormatStr + ">";
        }


        /// <summary>
        /// Pushes each definition object at its block base plus Index. The value is pushed only
        /// when TdId is a value slot, for example a scalar-bound slot 4 with TdId TdValueSt + 4;
        /// TocDef-bound slots are not. Returns true in every case.
        /// </summary>
        public bool PushDefinition( ISuperTartDB tart)
        {
            if( TdId == TdValueSt)
                FormatStr = "#";
            tart.PushIntObject(  (TocDef)(TdObjIdSt + Index), (int)TdId);
            tart.PushFloatObject((TocDef)(TdScaleSt + Index), Scale);
            tart.PushFloatObject((TocDef)(TdOffsetSt + Index), Offset);
            PushUtf8String( tart, (TocDef)(TdNameSt + Index), NameStr);
            PushUtf8String( tart, (TocDef)(TdUnitSt + Index), UnitStr);
            PushUtf8String( tart, (TocDef)(TdFmtSt  + Index), FormatStr);
            if(( TdId >= TdValueSt) && ( TdId <= TdValueSt + SignalCount - 1))
                tart.PushFloatObject( TdId, Value);
            return true;
        }

        // Return true if there is a new valid value
        //
        public bool UpdateValue( ScalarBucket realTimeBucket)
        {
            // Only scalar-bound slots read the bucket. For other slots, or when the bucket lacks
            // the scalar, the result is the unchanged ChangeFlag.
            if( ScalarId != Guid.Empty) {
                if( realTimeBucket.Contains( ScalarId)) {
                    Scalar scalar = realTimeBucket[ScalarId];

                    // A finite number is converted to display units through its variable's
                    // preferences; any other number becomes lcdNaN.
                    double dVal = ((SuperValue)scalar).GetNumericValue();
                    float fVal = lcdNaN;
                    if( !double.IsNaN( dVal) && !double.IsInfinity( dVal)) {
                        Variable variable = VariablesManager.Instance.FindVariable( scalar.VariableId);
                        IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                        fVal = (float)variable.ConvertToDisplay( dVal, prefs, null);
                    }
                    // ChangeFlag is not cleared here, so this keeps returning true after a change
                    // until PushValue runs.
                    if( ! fVal.EqualishTo( Value)) {
                        ChangeFlag = true;
                        Value = fVal;
                    }
                }
            }

            return ChangeFlag;
        }

        public void PushValue( ISuperTartDB tart)
        {
            // The flag is cleared even when nothing is sent, so a TdNull, TdParamDefault or static slot
            // stops reporting changes after one call.
            if( ChangeFlag) {
                if(( TdId != TocDef.TdNull) && ( TdId != TocDef.TdParamDefault) && ( TdId != (TocDef)(-1)))
                    tart.PushFloatObject(TdId, Value);
                ChangeFlag = false;
            }
        }

        /// <summary>
        /// Writes str as a zero-padded byte array whose size comes from GetObjQty, then sets the
        /// object, pushes it and waits for its transmit. For example, with size 8, "Temperature"
        /// becomes "Tempera", seven bytes are copied and the eighth stays zero.
        /// </summary>
        private void PushUtf8String( ISuperTartDB tart, TocDef td, string str)
        {
            int size = tart.GetObjQty( td);
            // The cut is by characters, but the copy loop also caps at size - 1 bytes, so multi-byte
            // text is clipped again at the byte limit and a zero terminator always remains.
            if( str.Length > size) {
                str = str.Substring( 0, size - 1);
            }
            var utf8 = System.Text.Encoding.UTF8;
            byte[] utf8Bytes = utf8.GetBytes(str);
            byte[] bData1 = new byte[size];
            for( int i = 0; i < utf8Bytes.Length && i < size - 1; ++i)
                bData1[i] = utf8Bytes[ i];
            tart.SetObject( td, bData1);
            tart.PushObjectToServer( td);
            tart.WaitTx( td);
        }

        /// <summary>
        /// The scalar id is checked first, then the converter and unit preference. Gap in
        /// millimetres gives "%.4f" and other gap units give "%.1f"; TimeProcedure with "hhmmss"
        /// gives "#". An unlisted converter gives an empty string.
        /// </summary>
        private string GetFormatString( Guid id, string converter, string unitPref)
        {
            IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            if( id == TartScalarIds.DynCalcPhaseResidual)
                return "%.4f";

            switch( converter) {
                case "TimeProcedure":
                    if( unitPref == "hhmmss")
                        return "#";
                    return "%.0f";
                case "Temperature":
                    return "%.2f";
                case "Gap":
                    return ( unitPref == "millimetres") ? "%.4f" : "%.1f";
                case "Force":
                    return ( unitPref == "grams") ? "%.1f" : "%.3f";
            }
            return String.Empty;
        }

        /// <summary>
        /// Maps td to a scalar id, with two TocDefs fixed and the rest going through
        /// AresG2GuidFromTocDef, then calls the Guid overload. TdNull, an unmapped td or an unknown
        /// variable all give an empty format.
        /// </summary>
        private string GetFormatString( TocDef td = TocDef.TdNull)
        {
            if( td == TocDef.TdNull)
                return String.Empty;

            // map the tocdef to a guid
            //
            Guid id = Guid.Empty;
            if( td == TocDef.TdG15Temper)
                id = TartScalarIds.TempCntrlSampleTempG;
            else if( td == TocDef.TdForceGap)
                id = RheologyScalarIds.ControlGap;
            else
                id = AresG2ID.AresG2GuidFromTocDef( td);

            if( id != Guid.Empty) {
                Variable variable = VariablesManager.Instance.FindVariable( id);
                if( variable != null) {
                    IVariablePreferences prefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                    string converterType = variable.UnitType.ConverterType;
                    string unitPref = prefs.Find( converterType);
                    return GetFormatString( id, converterType, unitPref);
                }
            }
            return String.Empty;
        }
    }
}
