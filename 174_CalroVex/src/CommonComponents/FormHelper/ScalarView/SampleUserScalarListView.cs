// ReSharper disable LocalizableElement

namespace CalroVex.CommonComponents.FormHelper.ScalarView
{
    /// <summary>
    ///     A Scalar view linked to the Sample Scalars
    /// </summary>
    public class SampleUserScalarListView : ResultsScalarListView
    {
    }
}
