using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class TextBoxWithModifiedRange : TextBox
    {
        /// <summary>
        /// These are plain CLR properties, not dependency properties, so they cannot be targets of
        /// XAML bindings or styles.
        /// </summary>
        public int OverriddenFlags { get; set; }//For methods wanting to understand what parts of the method were overridden
        public string OnlyOverrideIfChecked { get; set; } //The methods will not blindly return start higher than end, but will adjust the adjusted parameter only if the checkboxfield is checked based on this string
        public string MatchSignWith { get; set; } //If you wish the method to correct the sign of this parameter in principal, since the method modifies parameters regardless of the sign. 
        public string RelatedControlName { get; set; } //This is the name of the control we'd like to pass back as the faulty control in PostProcessParametersOverridden()
        public string OverriddenRangeId { get; set; } //This is the rangeId of the range we'd like to pass back as the faulty/corrected id in PostProcessParametersOverridden()
    }
}
