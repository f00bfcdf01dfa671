/*
 * A dialog that lets the user pick one analysis model from a tree. Setting Models looks up the
 * definitions and rebuilds the tree under up to three group nodes: Mathematical, Theoretical and
 * Library. Selecting a model node shows its name, description and rendered equation and enables
 * OK. Selecting a group node blanks these and disables OK. The SelectedAnalysisModelId setter
 * walks _models, so Models must be set first, or the foreach over a null list throws
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class ModelSelectForm : Form
    {
        /// <summary>
        /// Definitions from the last Models assignment, in the order GetDefinitions returned them;
        /// null until Models is set.
        /// </summary>
        private List<AnalysisModelDefinition> _models;

        public ModelSelectForm()
        {
            InitializeComponent();
            // Blanks the detail labels and equation box, which stay empty until a model node is
            // selected.
            ClearSelectedModel();
            equationRichTextBox.ScrollBars = RichTextBoxScrollBars.None;
        }

        public List<Guid> Models
        {
            set
            {
                // Each assignment replaces the whole list and rebuilds the tree from nothing.
                _models = AnalysisManager.Instance.GetDefinitions(value);
                FillTree();
            }
        }

        public Guid SelectedAnalysisModelId
        {
            get
            {
                // Read this only while a model node is selected. A group node or no selection
                // gives Guid.Empty here, and AfterSelect enables OK only for model nodes.
                AnalysisModelDefinition model = GetSelectedAnalysisModel();
                return (model != null) ? model.TypeId : Guid.Empty;
            }
            set
            {
                // The loop does not stop at a match. If two definitions share a TypeId, both calls
                // find the same first matching node in tree order, so the selection ends up the
                // same.
                foreach (AnalysisModelDefinition model in _models)
                {
                    if (model.TypeId == value)
                        SelectAnalysisModel(model);
                }
            }
        }

        /// <summary>
        /// Works in two passes over _models. The first pass only decides which group nodes are
        /// needed, so groups are always added in the order Mathematical, Theoretical, Library,
        /// whatever order the models come in. The second pass files each model under its group, and
        /// the third step expands the groups so every model is visible.
        /// </summary>
        private void FillTree()
        {
            modelTreeView.Nodes.Clear();
            if (_models != null)
            {
                bool hasTheory = false;
                bool hasMath = false;
                bool hasLibrary = false;

                foreach (AnalysisModelDefinition model in _models)
                {
                    // Library definitions go under Library whatever their procedure type, and they
                    // never make a Mathematical or Theoretical group appear.
                    if (model.IsLibraryDefinition)
                    {
                        hasLibrary = true;
                        continue;
                    }
                    // This relies on the declared order of ProcedureType. Types declared after
                    // None count as theoretical; None and Undefined count as
                    // mathematical.
                    if (model.ApplicableProcedureType > (int)CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.None)
                    {
                        hasTheory = true;
                    }
                    else
                    {
                        hasMath = true;
                    }
                }

                TreeNode theoryNode = null;
                TreeNode mathNode = null;
                TreeNode libraryNode = null;

                if (hasMath)
                {
                    mathNode = new TreeNode(Resources.ModelSelectForm_FillTree_Mathematical);
                    modelTreeView.Nodes.Add(mathNode);
                }

                if (hasTheory)
                {
                    theoryNode = new TreeNode(Resources.ModelSelectForm_FillTree_Theoretical);
                    modelTreeView.Nodes.Add(theoryNode);
                }

                if (hasLibrary)
                {
                    libraryNode = new TreeNode(Resources.ModelSelectForm_FillTree_Library);
                    modelTreeView.Nodes.Add(libraryNode);
                }
                
                foreach (AnalysisModelDefinition model in _models)
                {
                    if (model.IsLibraryDefinition)
                    {
                        // The null checks here always pass, because the first pass over the same
                        // list set the matching flag.
                        if (libraryNode != null) libraryNode.Nodes.Add(new ModelTreeNode(model));
                        continue;
                    }
                    if (model.ApplicableProcedureType > (int)CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.None)
                    {
                        if (theoryNode != null) theoryNode.Nodes.Add(new ModelTreeNode(model));
                    }
                    else
                    {
                        if (mathNode != null) mathNode.Nodes.Add(new ModelTreeNode(model));
                    }
                }

                if (hasTheory)
                {
                    // Expanding after the children are added shows every model without the user
                    // opening a group.
                    theoryNode.Expand();
                }

                if (hasMath)
                {
                    mathNode.Expand();
                }

                if (hasLibrary)
                {
                    libraryNode.Expand();
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the selection is a group node.
        /// </summary>
        private AnalysisModelDefinition GetSelectedAnalysisModel()
        {
            ModelTreeNode selectedNode = modelTreeView.SelectedNode as ModelTreeNode;
            return (selectedNode != null) ? selectedNode.Model : null;
        }

        private void SelectAnalysisModel(AnalysisModelDefinition model)
        {
            // When the node is found, it becomes the tree's selection, and the AfterSelect handler
            // then fills in the details and sets OK. An unknown model leaves the selection as it
            // was.
            ModelTreeNode modelNode = FindModel(model, modelTreeView.Nodes);
            if (modelNode != null)
            {
                modelTreeView.SelectedNode = modelNode;
            }
        }

        /// <summary>
        /// A depth-first search. Any node that is not a ModelTreeNode is treated as a group and
        /// searched recursively. Model nodes are compared by TypeId and their children are not
        /// searched. It returns the first match in tree order, or null.
        /// </summary>
        private ModelTreeNode FindModel(AnalysisModelDefinition model, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                ModelTreeNode modelNode = node as ModelTreeNode;
                if (modelNode != null)
                {
                    if (model.TypeId == modelNode.Model.TypeId)
                    {
                        return modelNode;
                    }
                }
                else
                {
                    ModelTreeNode foundModelNode = FindModel(model, node.Nodes);
                    if (foundModelNode != null)
                    {
                        return foundModelNode;
                    }
                }
            }
            return null;
        }

        private void ClearSelectedModel()
        {
            modelNameLabel.Text = string.Empty;
            modelDescriptionLabel.Text = string.Empty;
            equationRichTextBox.Text = string.Empty;
        }

        private void modelTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ModelTreeNode node = e.Node as ModelTreeNode;
            if (node != null)
            {
                modelNameLabel.Text = node.Model.Name;
                modelDescriptionLabel.Text = node.Model.Description;
                equationRichTextBox.Rtf = MakeRichText(node.Model.DisplayEquation);
            }
            else
            {
                ClearSelectedModel();
            }
            // OK is usable only while a model node is selected, so a caller reading
            // SelectedAnalysisModelId after an OK result gets a real TypeId.
            okButton.Enabled = node != null;
        }

        /// <summary>
        /// Expands the variable markup in the equation into RTF using the equation box's font. It
        /// then wraps that RTF with a font setting, the variable font table and a color table. The
        /// color table holds the box's fore and back colors after a leading black entry. The Trace
        /// lines log the input and the expanded text, so the expansion runs twice.
        /// </summary>
        private string MakeRichText(string text)
        {
            Trace.WriteLine("original text " + text);
            Trace.WriteLine(VariablesRichTextHelper.ExpandVariableTextToRichText(text, equationRichTextBox.Font));
            return RichTextHandler.MakeRichTextPackage(VariablesRichTextHelper.ExpandVariableTextToRichText(text, equationRichTextBox.Font), new FontSettings(equationRichTextBox.Font),
                VariablesFontHelper.GetVariableFontTable(equationRichTextBox.Font),
                RichTextHandler.MakeColorTableString(new Color[] { equationRichTextBox.ForeColor, equationRichTextBox.BackColor }
                    , AddInitialBlackEntry.Yes));
        }

        private void ModelSelectForm_Load(object sender, EventArgs e)
        {
            // Centers the dialog over its owner each time it loads.
            CenterToParent();
        }

        #region Nested type: ModelTreeNode
        /// <summary>
        /// A tree node whose text is the model name. It keeps the full definition, so selection and
        /// search can reach TypeId, Description and DisplayEquation.
        /// </summary>
        private class ModelTreeNode : TreeNode
        {
            private readonly AnalysisModelDefinition _model;

            public ModelTreeNode(AnalysisModelDefinition model)
                : base(model.Name)
            {
                _model = model;
            }

            public AnalysisModelDefinition Model
            {
                get
                {
                    return _model;
                }
            }
        }
        #endregion
    }
}
