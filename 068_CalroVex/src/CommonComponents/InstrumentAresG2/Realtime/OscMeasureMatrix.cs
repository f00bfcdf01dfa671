namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    using System;
    using AresLink = CalroVex.AresLink;
    using Toc09Def = CalroVex.AresLink.Toc09Def;
    using TartDBWrapper = CalroVex.AresLink.TartDBWrapper;
    using General = CommonComponents.General;
    using ResultsHandler = CommonComponents.ResultsHandler;
    using RheologyGeneral = CommonComponents.RheologyGeneral;

    /// <summary>
    /// Holds a three-column waveform matrix with one row per point: column 0 is the point index,
    /// column 1 the Y waveform and column 2 the shear waveform.
    /// </summary>
    public class OscMeasureMatrix
    {
        public OscMeasureMatrix( AresG2Instrument dmaInstr )
        {
            // Save off dma object
            dma = dmaInstr;

            // Save off tartDic object
            tartDic = dma.SuperTart.TartDic;

            // Check if the dictionary already has PointOscWaveFormY
            // If not, register it.
            if ( !tartDic.HasKey( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_Y ) )
            {
                // Both waveform objects must be in the dictionary before their quantity and bytes
                // are read, and before StartLog looks up the Y entry.
                tartDic.Add( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_Y );
            }

            // Check if the dictionary already has PointOscWaveformShear
            // If not, register it.
            if ( !tartDic.HasKey( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_SHEAR ) )
            {
                tartDic.Add( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_SHEAR );
            }

            // Figure out how many values will go into this waveform matrix
            ptCnt = dma.SuperTart.GetObjQty( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_SHEAR );

            // Create the ResultsMatrix and add variables
            rm = new ResultsHandler.ResultsMatrix();
            Guid[] waveMatrixVars = new Guid[] {
                RheologyGeneral.RheologyVariableConstants.WaveformX,
                RheologyGeneral.RheologyVariableConstants.WaveformTorque,
                RheologyGeneral.RheologyVariableConstants.WaveformDisplacement };
            // SetValue column indices follow this array order: 0 WaveformX, 1 WaveformTorque, 2
            // WaveformDisplacement.
            foreach ( Guid g in waveMatrixVars )
                rm.AddVariable( g, General.ValueStorageType.Binary );

            // Add points to the Matrix
            rm.AddPoint( ptCnt );

            // Create the XAxis values
            for ( int pt = 0; pt < ptCnt; pt++ )
                rm.SetValue( 0, pt, ( double ) pt, ResultsHandler.FromExperiment.No );
        }

        public ResultsHandler.ResultsMatrix Matrix
        {
            get { return rm; }
        }


        /// <summary>
        /// Setting this alone neither attaches nor detaches the change handler; only StartLog and
        /// StopLog do.
        /// </summary>
        public bool LogEnabled
        {
            get { return logEnabled; }
            set { logEnabled = value; }
        }

        public void StartLog()
        {
            // Register the Main waveform object to flag a change, so that it will 
            // be handled by the update function. For some reason, both the main and shear
            // matrices are sent with the same object, but not at the same time.

            // Clearing the flag discards a change left over from an earlier logging session.
            lock ( lockObj )
            {
                updateFlag = false;
            }
            logEnabled = true;

            tartDic[Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_Y].OnValueChanged
                += new TartDBWrapper.TartValue.ValueChanged( OscMeasureMatrix_OnValueChanged );
        }

        public void StopLog()
        {
            tartDic[Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_Y].OnValueChanged
                -= new TartDBWrapper.TartValue.ValueChanged( OscMeasureMatrix_OnValueChanged );

            logEnabled = false;
        }

        /// <summary>
        /// Returns true only when a change was pending and the matrix was rebuilt and passed to the
        /// instrument. Otherwise it returns false and changes nothing.
        /// </summary>
        public bool UpdateWaveFormMatrix()
        {
            lock ( lockObj )
            {
                // Only update the matrix if told to do so.
                if ( updateFlag )
                {
                    // The flag is cleared under the same lock the change handler takes. A change
                    // that arrives during the rebuild waits, then sets the flag again for the next
                    // call.
                    updateFlag = false;
                    
                    // Grab the bytes for the main Waveform and the shear Waveform
                    TartDBWrapper.SuperTartDB superTart = dma.SuperTart as TartDBWrapper.SuperTartDB;
                    byte[] wvY = superTart.GetObjectByteArray( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_Y );
                    byte[] wvShear = superTart.GetObjectByteArray( Toc09Def.TocDef.TOC_TART_OBJECT_POINT_WAVEFORM_SHEAR );

                    // Now populate the waveform with the new waveform data
                    using ( var rl = General.Transaction.On( rm ) )
                    {
                        // Each byte array must hold at least ptCnt entries, or this throws
                        // IndexOutOfRangeException.
                        for ( int pt = 0; pt < ptCnt; pt++ )
                        {
                            // A cast to sbyte and then conversion to double is required to get negative stress values.
                            rm.SetValue( 1, pt, ( double ) ( sbyte ) ( wvY[ pt ] ), ResultsHandler.FromExperiment.No );
                            // Bytes 128 to 255 become -128 to -1, so a raw 200 is stored as -56.
                            rm.SetValue( 2, pt, ( double ) ( sbyte ) ( wvShear[ pt ] ), ResultsHandler.FromExperiment.No );
                        }
                    }

                    // Finally, update the waveform in the current point data
                    dma.SetLastWaveformMatrix( Matrix, AresG2PointDataDefs.PointGraphTypeWaveform );
                    return true;
                }
            }

            return false;
        }

        // Helper function, called when the main waveform point gets changed
        private void OscMeasureMatrix_OnValueChanged( TartDBWrapper.ITartWrap tw, Toc09Def.TocDef tdChng )
        {
            lock ( lockObj )
            {
                updateFlag = true;
            }
        }

        private AresG2Instrument dma;
        private TartDBWrapper.ITartDictionary tartDic;
        private ResultsHandler.ResultsMatrix rm;
        private bool updateFlag = false;
        private int ptCnt;
        private object lockObj = new object();
        private bool logEnabled = false;
    }
}
