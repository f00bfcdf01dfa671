/*
 * Reads and writes single calibration constants kept as one float array under table entry toc7050
 * of the tart database, using each FloatConst value as the array position. Reads widen the stored
 * float to double, and writes narrow the double back to float. FloatConstString maps a FloatConst
 * member to display text through a resource lookup.
 */
using System;
using System.Linq;
using System.Text;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    //--------------------------------------------------------------------------------
    public class DMACalibrationConsts
    {
        //================================================================================
        // Gets a single calibration constant from the float array.
        //================================================================================
        public static double GetDouble( ISuperTartDB tart, FloatConst calType )
        {
            object objGlobalFloats = tart.GetObject( TocDef.toc7050 );

            float[] fltGlobalFloats = objGlobalFloats as float[];

            // The enum's integer value is the array position, so a member whose value is 3 reads
            // element 3.
            int nIndex = ( int )calType;

            return fltGlobalFloats[nIndex];
        }

        //================================================================================
        // Puts a single calibration constant to the float array.
        //================================================================================
        public static void SetDouble( 
            ISuperTartDB tart, FloatConst calType, double dval ) 
        {
            int nCount = tart.GetObjQty( TocDef.toc7050 );
            int nIndex = ( int )calType;

            // Casting to float drops any precision beyond single precision before the value is
            // stored at the enum's index.
            tart.PushFloatObject( TocDef.toc7050, nIndex, (float) dval );            
        }

        public static void DumpDoubles( ISuperTartDB tart ) 
        {
            object objGlobalFloats = tart.GetObject( TocDef.toc7050 );                
            float[] fltGlobalFloats = objGlobalFloats as float[];

            for( int i = 0; i < fltGlobalFloats.Length; i++ )
            {
            }
        }

        public static string FloatConstString( FloatConst fltConst )
        {
            // The key is built from the member name, so a member X gives "FloatConst_X".
            string key = "FloatConst_" + System.Enum.GetName(typeof( FloatConst ), fltConst);

            // ResourceManager returns null when no resource has that key, so callers can receive
            // null.
            string value = Resources.ResourceManager.GetString(key);

            return value;
        }

 

    }

}
