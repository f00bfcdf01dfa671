/*
 * A user control whose layout comes from its XAML. It exposes a list of boolean scalars and a few
 * display settings as dependency properties so markup can bind them. ToString turns the bound list
 * into a multi-line text summary.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.VelroLio.Controls
{
    public partial class BoolScalarEntryGridEdit : UserControl
    {
        #region Scalar Values

        /// <summary>
        /// Holds the list that ToString walks. It has no default value, so ToString expects it to
        /// be set before it is called.
        /// </summary>
        public static readonly DependencyProperty ListScalarProperty = DependencyProperty.Register("ListScalar", typeof(IScalarBooleanListProperty), typeof(BoolScalarEntryGridEdit));
        public IScalarBooleanListProperty ListScalar
        {
            get { return (IScalarBooleanListProperty)GetValue(ListScalarProperty); }
            set { SetValue(ListScalarProperty, value); }
        }

        /// <summary>
        /// Defaults to int.MaxValue when nothing is bound.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty = DependencyProperty.Register("MaxValues", typeof(int), typeof(BoolScalarEntryGridEdit), new PropertyMetadata(int.MaxValue));
        public int MaxValues
        {
            get { return (int)GetValue(MaxValuesProperty); }
            set { SetValue(MaxValuesProperty, value); }
        }
        /// <summary>
        /// Defaults to 0 when nothing is bound.
        /// </summary>
        public static readonly DependencyProperty IndexOffsetProperty = DependencyProperty.Register("IndexOffset", typeof(int), typeof(BoolScalarEntryGridEdit), new PropertyMetadata(0));
        public int IndexOffset
        {
            get { return (int)GetValue(IndexOffsetProperty); }
            set { SetValue(IndexOffsetProperty, value); }
        }

        #endregion

        #region Constructor
        public BoolScalarEntryGridEdit()
        {
            InitializeComponent();
        }
        #endregion

        #region ToString
        /// <summary>
        /// Builds a "Discrete" header, then one tab-indented line per value. Each line shows the
        /// value's position from IndexOf plus one. For example, a list holding true then false
        /// yields "Discrete", then "1: True", then "2: False". When the same entry occurs twice,
        /// IndexOf finds its first position, so both lines carry that number.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append("Discrete");
            foreach (IScalarBooleanProperty bool1 in ListScalar.BoolValues)
            {
                result.AppendLine();
                result.Append(string.Format("\t{0}: {1}", ListScalar.BoolValues.IndexOf(bool1) + 1, bool1.Value));
            }
            return result.ToString();
        }
        #endregion

        /// <summary>
        /// These two are plain CLR properties, not dependency properties, so they cannot be the
        /// target of a binding.
        /// </summary>
        public bool AllowAddRemove { get; set; }
        public int IndexShift { get; set; }
        #region Text

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BoolScalarEntryGridEdit), new PropertyMetadata(string.Empty));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        #endregion
    }
}
