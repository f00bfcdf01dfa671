/*
 * Carries out script commands against the token tree and the "Front" text control, both resolved
 * from the container at construction. Element insertion does nothing to the text itself and only
 * selects a token id in the tree. Text insertion collapses the selection, places the caret
 * according to the requested location, then writes the text at that point.
 */
#region

using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Scripting
{
    /// <summary>
    ///     Provides object invocation of script commands: inserting tokens from the tree and text into the document.
    /// </summary>
    internal class ScriptingAgent<TEnum> : IScripting where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        #region Private fields

        /// <summary>
        /// Kept only to resolve the tree and the text control in the constructor.
        /// </summary>
        private IUnityContainer Container { get; }
        private ISelectable<long> Tree { get; }
        private IFormattedText Front { get; }
        #endregion

        #region Constructor

        public ScriptingAgent(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            // The `as` cast yields null if the resolved tree does not implement ISelectable<long>.
            // In that case InsertElement throws a NullReferenceException.
            Tree = Container.Resolve<ITokenTree<TEnum>>() as ISelectable<long>;
            // Resolved by the registration name "Front". This is the same named text control that
            // the drag/drop handler uses.
            Front = Container.Resolve<ICommonText>("Front") as IFormattedText;
        }

        #endregion

        #region IScripting

        /// <summary>
        /// Inserts nothing directly and only selects the id in the tree.
        /// </summary>
        public void InsertElement(long id)
        {
            Tree.Select(id);
        }

        public void InsertText(string text, InsertTextLocation location)
        {
            // Setting the length to zero first makes the later Text assignment insert new text
            // rather than overwrite whatever was selected.
            Front.Selection.Length = 0;
            switch (location)
            {
                case InsertTextLocation.Begining:
                    Front.Selection.Start = 0;
                    break;
                case InsertTextLocation.End:
                    // Any location other than Begining or End leaves Start unchanged, so the text
                    // goes in at the current caret.
                    Front.Selection.Start = -1;
                    break;
            }

            Front.Selection.Text = text;
        }

        #endregion IScripting
    }
}
