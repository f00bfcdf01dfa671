using System.Windows.Data;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// A view of a ScalarFormList for a selector's ItemsSource, tied to the scalar that holds the
    /// index of the chosen entry: the current item starts at that index, and a new current item
    /// writes its index back into the scalar unless IgnoreCurrentChanged is set.
    /// </summary>
    public class ScalarFormListView : ListCollectionView
    {
        private readonly Scalar _scalar;

        public ScalarFormListView(Scalar scalar, ScalarFormList formList)
            : base(formList)
        {
            _scalar = scalar;

            // Placing the current item from the scalar must not write it back.
            IgnoreCurrentChanged = true;
            int index = scalar != null ? scalar.GetInt() : -1;
            MoveCurrentToPosition(index >= 0 && index < Count ? index : -1);
        }

        /// <summary>
        /// While set, a change of the current item leaves the scalar as it is.
        /// </summary>
        public bool IgnoreCurrentChanged { get; set; }

        protected override void OnCurrentChanged()
        {
            base.OnCurrentChanged();

            if (!IgnoreCurrentChanged && _scalar != null && CurrentPosition >= 0 && CurrentPosition < Count)
            {
                _scalar.SetValue(CurrentPosition);
            }
        }
    }
}
