using System;
using System.Collections.Generic;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink;
using Toc09Def = CalroVex.AresLink.Toc09Def;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    // tartDic = dictionary of toc09 listed data items
    // scalarBucket = all the scalars
    // tartScalarList= a local subset of toc09 list of data items that have been  requested by CVs
    internal class TartValueScalarList : Dictionary<Toc09Def.TocDef,Guid>
    {
        /// <summary>
        /// Maps each requested tart item to the id of the list scalar that shows its values.
        /// </summary>
        private readonly ScalarBucket scalarBucket;
        private readonly ITartDictionary tartDic;
        private readonly ITartInstrControlBase instrCntrl;
        private readonly object tartLock = new object();
        
        public TartValueScalarList(ITartInstrControlBase instrCntrl )
        {
            this.instrCntrl = instrCntrl;
            scalarBucket = instrCntrl.Bucket;
            tartDic = instrCntrl.Tart.TartDic;
       }

        // AddTartListScalar()
        // callers: IView.TestType_OnTestTypeChanged    CVTempCalibration.addCalibBookScalars   SaveTestState.TestStateHandler.AddTartScalar
        //  Adds a scalar for CVs that want to display state at 120 hz and says this is the list of scalars not automatically read at 120 hz
        //  Not disposed.
        public bool AddTartListScalar(Toc09Def.TocDef td)
        {
            bool result = false;

            TartCast c = instrCntrl.Tart.GetObjType(td);
            Guid id = TartScalar.toGuid( td );

            // The item is registered in the tart dictionary first, so tartDic[td] below always
            // exists.
            if ( ! tartDic.HasKey( td ))
                tartDic.Add( td, true );

            // same logic for TartScalar ( scalars automatically polled) and TartValue.
            // THis method has to add the scalar after a new data value has been detected
            if ( ! base.ContainsKey( td ))
                base.Add(td, id);

             if (! instrCntrl.Bucket.Contains(id))
            {
                ValueStorageType st = TartScalar.GetValueStorageType ( td, instrCntrl.Tart);

                // create a scalar on same container as the CV.    
                instrCntrl.AppendScalar( TartScalar.GetName(td), id, st  );   

                result = instrCntrl.AddBucket( id );

                Scalar s = scalarBucket[id];
                // The scalar is a list sized to the item's current element count.
                s.IsList = true;
                s.Count  = tartDic[td].Count ;

            }

            // The handler is attached on every call, so adding the same item twice makes it update
            // twice per change.
            tartDic[ td ].OnValueChanged += TartValueScalarDictionary_OnValueChanged;

            return result;
        }

        /// <summary>
        /// Changes for items not in this list are ignored; the lock keeps updates from overlapping.
        /// </summary>
        private void TartValueScalarDictionary_OnValueChanged( ITartWrap tw, Toc09Def.TocDef tdChng )
        {
            if ( ContainsKey ( tdChng ) )
            {
                lock ( tartLock )
                {
                    ITartValue tv = tartDic[ tdChng ];
                    Scalar s = scalarBucket[ this[ tdChng ] ];
                    int count = tv.Count;
                    for ( int i = 0; i < tv.Count; i++ )
                        scalarsUpdate ( tv, s, i );
                }
            }
        }

        private void scalarsUpdate ( ITartValue tv , Scalar s , int ind )
        {
            double val = tv.GetDouble(ind);
            s.SetValue(ind, val); 
        }
    }
}
