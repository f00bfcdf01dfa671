using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Trios.Reports.Classes.Helpers;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// Loading a report template builds its open dialog's filter from four resource filters
    /// (report template, report document, Word, PDF); a FileDialog throws on a filter that is not
    /// "description|pattern" pairs, so the load stops before the dialog if one of them is wrong.
    /// </summary>
    public class DialogFilterTests
    {
        [Fact]
        public void ReportTemplateOpenDialogTakesTheFilter()
        {
            var helper = (ReportMenuHelper)FormatterServices.GetUninitializedObject(typeof(ReportMenuHelper));
            var filter = (string)typeof(ReportMenuHelper)
                .GetMethod("MakeFilterString", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(helper, null);

            using (var dialog = new OpenFileDialog { DefaultExt = ".tadoctempl", Filter = filter })
                Assert.Equal(filter, dialog.Filter);
            Assert.Contains("|*.tarpt|", filter);
            Assert.Contains("|*.tdoc|", filter);
        }
    }
}
