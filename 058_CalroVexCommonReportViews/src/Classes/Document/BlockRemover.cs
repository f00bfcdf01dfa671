/*
 * Removes from a text buffer the content described by stored block definitions when a report is
 * loaded. The buffer stays locked while RemoveBlockItemsOnLoad sends each definition, by its type,
 * to a removal step for an image, a table or a text field. Table removal takes the whole subtext
 * range around a table when one is found and otherwise only the table itself.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Document
{
    internal class BlockRemover<TEnum> : IBlockRemover<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private IUnityContainer Container { get; }
        private ITextControlFieldsHelper TextControlFieldsHelper { get; }
        private ISubTextManipulator SubTextManipulator { get; }

        public BlockRemover(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            TextControlFieldsHelper = Container.Resolve<ITextControlFieldsHelper>();
            SubTextManipulator = Container.Resolve<ISubTextManipulator>();
        }

        /// <summary>
        /// IGraphBlock is tested before IBlock, so a definition implementing both is removed as a
        /// graph. Definitions matching none of the three kinds are left in place.
        /// </summary>
        public void RemoveBlockItemsOnLoad(ICommonText buffer, IBlockDefinitions<TEnum> definitions, IReportDocumentImages<TEnum> reportImages)
        {
            lock (buffer)
            {
                foreach (var definition in definitions)
                {
                    if (definition is IGraphBlock<TEnum>)
                    {
                        RemoveGraphOnLoad(buffer, definition as IGraphBlock<TEnum>, reportImages);
                    }
                    else if (definition is IBlock<TEnum>)
                    {
                        RemoveTableOnLoad(buffer, definition as IBlock<TEnum>);
                    }
                    else if (definition is IFieldBlock<TEnum>)
                    {
                        RemoveFieldOnLoad(buffer, definition as IFieldBlock<TEnum>);
                    }
                }
            }
        }

        private void RemoveGraphOnLoad(ICommonText buffer, IGraphBlock<TEnum> definition, IReportDocumentImages<TEnum> reportImages)
        {
            var formatted = buffer as IFormattedText;
            // A graph is stored as an image carrying the definition's Id; if no such image exists,
            // nothing is removed.
            var image = formatted.Images.GetItem(definition.Id);

            if (image == null)
            {
                return;
            }

            formatted.Images.Remove(image);
        }

        private void RemoveTableOnLoad(ICommonText buffer, IBlock<TEnum> definition)
        {
            var formatted = buffer as IFormattedText;
            // When the table sits inside a subtext part, the whole part is removed; otherwise only
            // the table is removed by its id.
            var range = SubTextManipulator.FindSubTextPart(buffer, definition.Id);

            if (range == null)
            {
                formatted.Tables.Remove(definition.Id);

                return;
            }

            buffer.SubTextParts.Remove(range, false, false);
        }

        private void RemoveFieldOnLoad(ICommonText buffer, IFieldBlock<TEnum> definition)
        {
            // TextPartIndex, recorded by GetTextFieldBlockDefinitions, tells the helper which text
            // part holds the field with this Id.
            TextControlFieldsHelper.RemoveField(buffer as IFormattedText, definition.Id, definition.TextPartIndex);
        }
    }
}
