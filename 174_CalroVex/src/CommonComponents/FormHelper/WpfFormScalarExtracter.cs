/*
 * Walks a WPF element tree from a root panel and collects one entry per scalar that a visible
 * value link shows, then applies the caller's include and exclude lists. GetVisibleScalars clears
 * the shared _extracted list, starts ProcessChildren on the root and copies the list out at the
 * end. ProcessChildren and ProcessElement recurse through each other, and user controls go through
 * ProcessUserControl. A hidden element cuts off its whole subtree. Every entry, from the tree or
 * from an override, goes through AddToList, which keeps only the first entry for each scalar id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// Lists the scalars a WPF procedure form currently shows: every visible element named
    /// Link_&lt;scalar&gt;_E whose scalar stands in the pool. Nested user controls go through
    /// ProcessUserControl, so derived extracters can treat some of them their own way.
    /// </summary>
    public class WpfFormScalarExtracter : IWpfFormScalarExtracter
    {
        /// <summary>
        /// Filled during one GetVisibleScalars call and cleared at its start, so it holds the
        /// results of only the latest walk.
        /// </summary>
        private readonly List<ScalarExtracted> _extracted = new List<ScalarExtracted>();

        public WpfFormScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler)
        {
            Scalars = scalars;
            VariablesHandler = variablesHandler;
        }

        protected ScalarPool Scalars { get; private set; }

        protected IVariablesHandler VariablesHandler { get; private set; }

        /// <summary>
        /// If mainPanel is null or not a DependencyObject, nothing is walked and the result holds
        /// only the must-include ids. Example: the form links A and B, include is [B, C] with C in
        /// the pool, and exclude is [A]; the walk gives A and B, the include step adds C, and the
        /// exclude step leaves B and C.
        /// </summary>
        public List<ScalarExtracted> GetVisibleScalars(object mainPanel, List<Guid> mustIncludeScalarIds, List<Guid> mustExcludeScalarIds)
        {
            _extracted.Clear();
            var root = mainPanel as DependencyObject;
            if (root != null)
            {
                ProcessChildren(root);
            }

            if (mustIncludeScalarIds != null)
            {
                foreach (Guid id in mustIncludeScalarIds)
                {
                    // An included id is added only if the pool holds it and it is not listed yet;
                    // it gets no Text. When Scalars is null, nothing is added.
                    if (Scalars != null && Scalars.ContainsScalar(id) && _extracted.All(item => item.ScalarId != id))
                    {
                        _extracted.Add(new ScalarExtracted { ScalarId = id });
                    }
                }
            }

            if (mustExcludeScalarIds != null)
            {
                // Exclusion runs last, so an id found in both lists is dropped.
                _extracted.RemoveAll(item => mustExcludeScalarIds.Contains(item.ScalarId));
            }

            // Returns a copy, so the next call's Clear does not change a list already handed out.
            return new List<ScalarExtracted>(_extracted);
        }

        /// <summary>
        /// The base form excludes nothing; derived extracters override this.
        /// </summary>
        public virtual List<Guid> GetProcedureMustExcludeScalarIds()
        {
            return new List<Guid>();
        }

        /// <summary>
        /// A visible user control nested in the form: its elements are listed like the form's own.
        /// </summary>
        protected virtual void ProcessUserControl(UserControl control)
        {
            // An override that does not call this leaves the control's subtree unlisted, and can
            // add its own entries through AddToList instead.
            ProcessChildren(control);
        }

        /// <summary>
        /// Adds the items whose scalars are not listed yet.
        /// </summary>
        protected void AddToList(List<ScalarExtracted> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (ScalarExtracted item in items)
            {
                // Null items are skipped, and the first entry found in tree order keeps its Text;
                // later entries with the same id are dropped.
                if (item != null && _extracted.All(listed => listed.ScalarId != item.ScalarId))
                {
                    _extracted.Add(item);
                }
            }
        }

        private void ProcessChildren(DependencyObject parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            // Only a FrameworkElement takes the logical-tree fallback; any other node with no
            // visual children ends the branch.
            if (count == 0 && parent is FrameworkElement)
            {
                // Not laid out yet: the logical tree still holds the elements.
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    var element = child as DependencyObject;
                    if (element != null)
                    {
                        ProcessElement(element);
                    }
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                ProcessElement(VisualTreeHelper.GetChild(parent, i));
            }
        }

        private void ProcessElement(DependencyObject node)
        {
            var element = node as FrameworkElement;
            // Nodes that are not FrameworkElements are never skipped here; a Hidden or Collapsed
            // element prunes itself and everything under it.
            if (element != null && element.Visibility != Visibility.Visible)
            {
                return;
            }

            var userControl = node as UserControl;
            if (userControl != null)
            {
                // The user control's own name is not parsed, and returning here keeps its children
                // from being walked a second time below.
                ProcessUserControl(userControl);
                return;
            }

            if (element != null)
            {
                string scalarName, part;
                // A name that does not parse, or that names another part, adds nothing, but the
                // element's children are still walked.
                if (CScalarFormControlHelper.ParseLinkName(element.Name, out scalarName, out part) && part == CScalarFormControlHelper.ValuePart)
                {
                    // Guid.Empty is treated as a name the manager does not know.
                    Guid id = ScalarManager2.Instance.Lookup(scalarName);
                    if (id != Guid.Empty && Scalars != null && Scalars.ContainsScalar(id))
                    {
                        // Text is the content only when the element is a ContentControl whose
                        // content is a string; otherwise it is null.
                        var contentControl = element as ContentControl;
                        AddToList(new List<ScalarExtracted>
                        {
                            new ScalarExtracted { ScalarId = id, Text = contentControl != null ? contentControl.Content as string : null }
                        });
                    }
                }
            }

            // Runs even after a match, so links nested inside a matched element are listed too.
            ProcessChildren(node);
        }
    }
}
