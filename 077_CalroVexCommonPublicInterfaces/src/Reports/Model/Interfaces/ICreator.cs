/*
 * Builds report content from data adapters or from existing blocks.
 */
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces {
    public interface ICreator<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// Overloads are picked by the argument's static type; doPrompt defaults to false and only
        /// the table adapter overload has it.
        /// </summary>
        void Create(ITableAdapter<TEnum> adapter, bool doPrompt = false);

        void Create(IFieldAdapter<TEnum> adapter);

        void Create(IGraphAdapter<TEnum> adapter);

        void Create(ITableCollectionAdapter<TEnum> adapter);

        /// <summary>
        /// IBlock is a table block, so this overload takes table blocks, not field or graph blocks.
        /// </summary>
        void Create(IBlock<TEnum> block);

        void Create(IFieldBlock<TEnum> block);

        void Create(IGraphBlock<TEnum> block);

        void Create(ITableListBlock<TEnum> block);
    }
}
