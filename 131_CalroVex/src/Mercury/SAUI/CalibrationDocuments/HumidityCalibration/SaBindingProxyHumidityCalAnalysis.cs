/*
 * Holds one object in the Data dependency property so that markup can reach it where normal
 * inheritance of the data context does not apply. Deriving from Freezable lets an instance sit in
 * resources and still pick up the data context.
 */
using System.Windows;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
public class SaBindingProxyHumidityCalAnalysis: Freezable {                           
    public static readonly DependencyProperty DataProperty =                          
            DependencyProperty.Register(                                              
                    "Data",                                                           
                    typeof(object),                                                   
                    typeof(SaBindingProxyHumidityCalAnalysis),                                
                    new UIPropertyMetadata(null));                                    

    /// <summary>
    /// Freezable requires this factory, which it uses when it clones the proxy.
    /// </summary>
    protected override Freezable CreateInstanceCore() {                               
        return new SaBindingProxyHumidityCalAnalysis();                                   
    }                                                                                 

    public object Data {                                                              
        get { return GetValue(DataProperty); }                                        
        set { SetValue(DataProperty, value); }                                        
    }                                                                                 
}
}
