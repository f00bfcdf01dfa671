

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Template support of a test.
    /// </summary>
    public interface ITestTemplateSupport
    {
        bool CheckBox1 { get; set; }
        bool CheckBox2 { get; set; }
        bool CheckBox3 { get; set; }
    }
}
