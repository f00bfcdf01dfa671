/*
 * Shows a two-column list in which each row pairs a description with an embedded symbol combo box,
 * and reads the chosen symbol ids back in row order. Rows are built by AddEntry from the current
 * SettingsManager and IsExtraSymbol, so both must be set before rows are added to take effect.
 * Each row's combo box is created when SymbolControl is first read, which AddEntry does while
 * embedding it. A change of selection updates the row's symbol and raises its SettingsChanged,
 * which the list handles in ListViewItemSettingsChanged.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class SymbolsListView : DescriptionListView
    {
        private CurvesDisplaySettings _settingsManager;

        public SymbolsListView()
        {
            // The width is taken from the control's size at construction time, less two.
            EmbeddedControlColumn = new ColumnHeader
            {
                Width = Width - 2,
                Text = Resources.SymbolsColumnHeader
            };

            Columns.AddRange(new[]
            {
                TextColumn,
                EmbeddedControlColumn
            });

            // The row height is measured from a temporary default combo box so that the embedded
            // controls fit inside the rows.
            var requiredHeight = SymbolListViewItem.GetRequiredHeight();
            SetImageList(requiredHeight);
        }

        public int[] Symbols {
            get
            {
                // A row that is not a SymbolListViewItem leaves 0 in its slot.
                var symbolArray = new int[Items.Count];
                for (var i = 0; i < Items.Count; i++)
                {
                    var symbol = Items[i] as SymbolListViewItem;
                    if (symbol != null)
                    {
                        symbolArray[i] = symbol.Symbol;
                    }
                }

                return symbolArray;
            }
            set
            {
                // The setter rebuilds every row with an empty description.
                ClearItems();
                foreach (var v in value) {
                    AddEntry(v, string.Empty);
                }
            }
        }

        public CurvesDisplaySettings SettingsManager
        {
            get { return _settingsManager; }
            set
            {
                _settingsManager = value;
            }
        }

        public bool IsExtraSymbol { get; set; }

        public void SetSymbols(int[] symbolIds, string[] descriptions)
        {
            ClearItems();
            for (var i = 0; i < symbolIds.Length; i++)
            {
                // Missing descriptions become empty and extra ones are ignored; with three ids and
                // one description, rows two and three have no text.
                AddEntry(symbolIds[i], i < descriptions.Length ? descriptions[i] : string.Empty);
            }

            this.OnSizeChanged(EventArgs.Empty);
        }

        public void AddEntry(int symbol, string description)
        {
            var item = new SymbolListViewItem(symbol, description, _settingsManager, IsExtraSymbol);
            item.SettingsChanged += ListViewItemSettingsChanged;

            Items.Add(item);

            // Count - 1 is the row just added. Reading SymbolControl here creates and embeds its
            // combo box.
            AddEmbeddedControlMonitorFocus(item.SymbolControl, EmbeddedControlColumn.Index, Items.Count - 1);
        }

        private class SymbolListViewItem : DescriptionListViewItem
        {
            private int _symbol;
            private SymbolComboBox _symbolControl;
            private readonly CurvesDisplaySettings _settingsManager;

            public SymbolListViewItem(int symbol, string description, CurvesDisplaySettings settingsManager, bool isExtraSymbol)
                : base(description)
            {
                _symbol = symbol;
                _settingsManager = settingsManager;
                IsExtraSymbol = isExtraSymbol;
            }

            public int Symbol => _symbol;

            public SymbolComboBox SymbolControl
            {
                get
                {
                    if (_symbolControl == null)
                    {
                        // Custom symbols are passed as null when no settings manager has been set.
                        _symbolControl = new SymbolComboBox(_symbol, _settingsManager?.CustomSymbols)
                        {
                            SelectedIndex = 0,
                            DefaultSymbolType = IsExtraSymbol ? GraphSymbol.GraphSymbolTypes.ExtraSymbol : GraphSymbol.GraphSymbolTypes.RegularSymbol
                        };

                        _symbolControl.SelectedSymbolChanged += SymbolControlSelectedSymbolChanged;
                        EmbeddedControl = _symbolControl;
                    }

                    return _symbolControl;
                }
            }

            private bool IsExtraSymbol { get; set; }

            /// <summary>
            /// The result is simply the height of a default combo box, which is disposed right
            /// after it is measured.
            /// </summary>
            internal static int GetRequiredHeight()
            {
                var result = 0;
                using (var tempSymbolControl = new SymbolComboBox())
                {
                    result = Math.Max(result, tempSymbolControl.Height);
                }

                return result;
            }

            private void SymbolControlSelectedSymbolChanged(object sender, EventArgs e)
            {
                var newSymbol = _symbolControl.Symbol;
                // Reselecting the same symbol raises nothing.
                if (_symbol != newSymbol)
                {
                    _symbol = newSymbol;
                    OnSettingsChanged();
                }
            }

            /// <summary>
            /// The combo box's handler is removed before base disposal, so later selection events
            /// no longer reach this item.
            /// </summary>
            protected override void Dispose(bool isDisposing)
            {
                if (EmbeddedControl != null)
                {
                    var symbolControl = EmbeddedControl as SymbolComboBox;
                    if (symbolControl != null)
                    {
                        symbolControl.SelectedSymbolChanged -= SymbolControlSelectedSymbolChanged;
                    }
                }

                base.Dispose(isDisposing);
            }
        }
    }
}
