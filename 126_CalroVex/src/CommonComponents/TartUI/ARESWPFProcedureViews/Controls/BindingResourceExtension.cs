using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // BindingResourceExtension
    /////////////////////////////////////////////////////////////////////////////////
    #region BindingResourceExtension
    /// <summary>
    /// Fulfills 'the forgotten side of Binding' - allows low-modification of existing BindingExpressions
    /// to use StaticResources.
    /// </summary>
    /// <example>
    ///  <Grid.Resources>           
    ///    <Binding x:Key="SourceUpdatedForward" Mode="OneWay" UpdateSourceTrigger="PropertyChanged" ValidatesOnDataErrors="True"/>
    ///    <Binding x:Key="TargetUpdatedBackward" Mode="OneWayToSource" UpdateSourceTrigger="PropertyChanged" ValidatesOnDataErrors="True">
    ///      <Binding.ValidationRules>
    ///        <common:StringValueRule />
    ///      </Binding.ValidationRules>
    ///    </Binding> 
    ///  </Grid.Resources>
    /// 
    ///  <common:LabeledControl Grid.Row="0" Grid.Column="2" Label="{common:Lex ID=proc_view_temperature_b_end, ColonAppended=true}"
    /// DataContext="{Binding ElementName=TemperatureProcedure, Mode=OneWay}">
    ///    <control:LeveledTextbox IntegerParts="3" DecimalParts="2" ValidationParts="5"
    /// NearMinimum="-50"
    /// TriggerLowWarning="-30" 
    /// LowestValue="-20" 
    /// LowLambda="{x:Static common:SharedResources.LowRuleLambda}"
    /// IsNahName="Celsius"
    /// ShowErrors="True">
    ///      <control:LeveledTextbox.Text>
    ///        <MultiBinding Converter="{x:Static common:Converters.ScalarToValueInUnitsConverter}" StringFormat="{}{0} {1}">
    ///          <Binding Source="{StaticResource SourceUpdatedForward}" Path="ViewModel.Ranges.TemperatureRamp.End"></Binding>
    ///          <BindingResourceExtension BindingKey="TargetUpdatedBackward" Path="ViewModel.Ranges.TemperatureRamp.End"></BindingResourceExtension>
    ///        </MultiBinding>
    ///      </control:LeveledTextbox.Text>
    ///    </control:LeveledTextbox>   
    ///  </common:LabeledControl>
    /// </example>
    public class BindingResourceExtension : StaticResourceExtension
    {
        public BindingResourceExtension()
        { }
        public BindingResourceExtension(object resourceKey)
          : base(resourceKey)
        { }

        /// <summary>
        /// This fetches the stored resource by key. If the resource is a BindingBase, the binding's
        /// own ProvideValue is returned, so a keyed Binding can be reused where a Binding element
        /// is expected.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // What about other types? This is to be used in MultiBindings only
            if (base.ProvideValue(serviceProvider) is BindingBase bindingBase)
                return bindingBase.ProvideValue(serviceProvider);

            // A resource that is not a binding gives null. This is only meaningful inside a
            // MultiBinding, as the comment above says.
            return null;
        }
    }
    #endregion
}
