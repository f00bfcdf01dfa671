/*
 * Code-behind for the method section of the Bqr method tab. It binds to a ScalarBucketViewModel
 * and lets the user insert file-name tokens into the sample template through a shared token
 * dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.Common.VelroLio.SupportClasses.ViewModels;
using Trios.DocTabs;

namespace Trios.Bqr
{
    public partial class BqrMethodTabMethodSection : UserControl
    {
        /// <summary>
        /// Each section instance has its own helper, which limits the dialog to the tokens listed
        /// in MethodTokenHelper.
        /// </summary>
        private readonly MethodTokenHelper _tokenHelper = new MethodTokenHelper();
        public BqrMethodTabMethodSection(ScalarBucketViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void Sample_AddToken_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog edits SampleTemplate using the helper's tokens and is owned by the
            // application's main form.
            ExperimentTabHelper.ShowTokenDialog(SampleTemplate, _tokenHelper, EuphylliaAppWrap.Instance.MainForm);
        }

        private class MethodTokenHelper : FileTokenHelper
        {
            /// <summary>
            /// Because this list is static, every helper shares it, and Tokens returns the list
            /// itself rather than a copy.
            /// </summary>
            private static readonly List<FileNameToken> _tokenList = new List<FileNameToken>()
            {
                InstrumentSerialNumberToken,
                InstrumentTypeToken,
                InstrumentNameToken,
                GeometryToken,
                OperatorToken,
                ProjectToken,
                SampleNameToken,
                MethodNameToken,
                RunDateToken,
            };

            public override List<FileNameToken> Tokens
            {
                get { return _tokenList; }
            }
        }
    }
}
