/*
 * Projects a list of tests into the list of their absolute file paths, keeping their order, for
 * one-way binding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViews.Converters
{
    class TestsToFilePaths : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> reportFilesPath = new List<string>();

            // Only an actual List<ITest> matches; null or any other collection type yields an
            // empty list.
            if (value is List<ITest>)
            {
                reportFilesPath.AddRange
                    ((((List<ITest>)value).Select(test => {return test.AbsoluteFilePath; })));
            }

            // A new list is built on every call.
            return reportFilesPath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
