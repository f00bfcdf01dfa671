using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    /// <summary>
    /// Binds a boolean scalar: Value reads and writes the scalar, and a change made to the scalar
    /// elsewhere is raised as a change of Value.
    /// </summary>
    public class ScalarBooleanProperty : IScalarBooleanProperty
    {
        public ScalarBooleanProperty(Scalar scalar)
        {
            ScalarReference = scalar;
            ScalarReference.SuperValueChanged += OnScalarChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Scalar ScalarReference { get; }

        public bool Value
        {
            get { return ScalarReference.GetBool(); }
            set
            {
                if (ScalarReference.GetBool() == value)
                {
                    return;
                }
                ScalarReference.SetValue(value);
            }
        }

        private void OnScalarChanged(object sender, SuperValueChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        public void Dispose()
        {
            ScalarReference.SuperValueChanged -= OnScalarChanged;
        }
    }
}
