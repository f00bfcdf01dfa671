/*
 * Links report-page controls to scalars and keeps the grid and graph controls in step with them.
 * InitializeForm walks the logical tree and links each control named as a link. Grids and
 * 'g'-marked controls are also recorded in _reportElements, and OnScalarsChanged uses that map to
 * refresh them, so nothing is refreshed until InitializeForm has run. A grid marked 't' becomes a
 * value table: heading rows are found, unit labels are rewritten, and each non-empty scalar entry
 * fills a tagged row. New rows are cloned from the first tagged row when needed. Graph controls
 * are filled through ReportHelper, so it and the DPI properties should be set before linking.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace CalroVex.Asphalt.Reports
{
    internal class AsphaltReportScalarControlHelper : WPFScalarFormControlHelper
	{
		public AsphaltReportScalarControlHelper(ScalarPool scalars, IVariablesHandler variablesHandler, IVariablePreferences preferences, List<ILimitsPool> limits, IScalarsEditable scalarsEditable, int viewType, System.Windows.Forms.Control parent)
            : base(scalars, variablesHandler, preferences, limits, scalarsEditable, viewType, parent)
		{
		}

		/// <summary>
		/// Supplies rendered graphs and graph set-up; while it is null, Image graphs are left
		/// without a source.
		/// </summary>
		public ReportHelper ReportHelper { get; set; }

        /// <summary>
        /// The value-table grids and graph controls of the form, with the scalar each shows.
        /// </summary>
        private readonly Dictionary<FrameworkElement, Guid> _reportElements = new Dictionary<FrameworkElement, Guid>();

        /// <summary>
        /// Links the controls of the form: a grid is linked through InitializeGrid, a control
        /// marked 'g' through InitializeOtherControl, any other control as on a plain form.
        /// </summary>
        public new string InitializeForm(Panel form, bool changingUnits)
        {
            // A null panel links nothing and reports no errors.
            if (form == null)
            {
                return string.Empty;
            }
            // Only the first panel passed in becomes Form; later calls still walk the panel they
            // are given.
            if (Form == null)
            {
                Form = form;
            }

            // The error text is threaded through every Initialize call, each of which returns the
            // accumulated string.
            string errors = string.Empty;
            foreach (FrameworkElement element in LinkedReportElements(form))
            {
                string name = element.Name;
                Scalar scalar = GetScalar(element);
                // The type test comes before the marker test, so a grid marked 'g' still goes
                // through InitializeGrid, and that links it as an ordinary control.
                if (element is Grid)
                {
                    // Only names that resolve to a known scalar are registered for refresh. The
                    // indexer overwrites earlier entries, so linking the same form twice does not
                    // throw.
                    if (scalar != null)
                    {
                        _reportElements[element] = scalar.Id;
                    }
                    errors = InitializeGrid(element, errors, name);
                }
                else if (GetMarker(name) == 'g')
                {
                    if (scalar != null)
                    {
                        _reportElements[element] = scalar.Id;
                    }
                    errors = InitializeOtherControl(element, errors, name);
                }
                else
                {
                    errors = InitializeControl(element, errors, changingUnits);
                }
            }
            return errors;
        }

        protected override void OnScalarsChanged(IList<Guid> changedScalarIds)
        {
            base.OnScalarsChanged(changedScalarIds);
            // Enumerates a copy, so an entry added to _reportElements during a refresh cannot
            // break the loop.
            foreach (KeyValuePair<FrameworkElement, Guid> reportElement in new List<KeyValuePair<FrameworkElement, Guid>>(_reportElements))
            {
                // A null list means every registered control is refreshed.
                if (changedScalarIds == null || changedScalarIds.Contains(reportElement.Value))
                {
                    Grid grid = reportElement.Key as Grid;
                    if (grid != null)
                    {
                        DataToGrid(grid);
                    }
                    else
                    {
                        DataToOtherControl(reportElement.Key);
                    }
                }
            }
        }

        /// <summary>
        /// The first letter of the part of the control's link name ('t' value table, 'g' graph),
        /// or '\0' when the name is not a link name.
        /// </summary>
        protected static char GetMarker(string name)
        {
            string scalarName, part;
            if (!ParseLinkName(name, out scalarName, out part) || string.IsNullOrEmpty(part))
            {
                return '\0';
            }
            return part[0];
        }

        /// <summary>
        /// The scalar the control's link name stands for, or null.
        /// </summary>
        protected Scalar GetScalar(FrameworkElement control)
        {
            string scalarName, part;
            if (control == null || !ParseLinkName(control.Name, out scalarName, out part) || !ScalarManager2.Instance.Contains(scalarName))
            {
                return null;
            }
            return GetScalar(ScalarManager2.Instance.Lookup(scalarName));
        }

        /// <summary>
        /// The linked controls within the element, at any depth of the logical tree.
        /// </summary>
        private static IEnumerable<FrameworkElement> LinkedReportElements(DependencyObject parent)
        {
            // Depth-first: a linked element is yielded before the linked elements inside it, so
            // nested linked controls are all returned. Logical children that are not
            // DependencyObjects, such as plain string content, are skipped.
            if (parent == null)
            {
                yield break;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject childObject = child as DependencyObject;
                if (childObject == null)
                {
                    continue;
                }
                FrameworkElement element = childObject as FrameworkElement;
                if (element != null && ControlIsLinked(element.Name))
                {
                    yield return element;
                }
                foreach (FrameworkElement descendant in LinkedReportElements(childObject))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// A zero or negative value is passed to ReportHelper.GetGraph as -1.
        /// </summary>
        public int DpiX { get; set; }
        public int DpiY { get; set; }

        protected virtual string InitializeGrid(FrameworkElement control, string errorMessage, string name)
        {
            if (GetMarker(name) == 't')
            {
                errorMessage = InitializeValuesTable(control as Grid, errorMessage);
            }
            else
            {
                errorMessage = base.InitializeControl(control, errorMessage, false);
            }

            return errorMessage;
        }

        /// <summary>
        /// Rebuilding reuses rows already tagged for each scalar index, so a refresh only adds rows
        /// for indexes that have none yet.
        /// </summary>
        protected virtual void DataToGrid(Grid control)
        {
            if (GetMarker(control.Name) == 't')
            {
                InitializeValuesTable(control, string.Empty);
                return;
            }

            DataToControl(control);
        }

		private string InitializeValuesTable(Grid grid, string errorMessage)
		{
			if (GetMarker(grid.Name) == 't')
			{
				Scalar scalar = GetScalar(grid);
				if (scalar != null)
				{
					List<FrameworkElement> headerRow = null;
					// -1 means the grid has no row of plain TextBlocks, and the table is then left
					// untouched.
					int curveDataStartRowNumber = FindFirstDataRow(grid);

					if (curveDataStartRowNumber >= 0)
					{
						// Unit labels are rewritten in grid row 0 only when at least one heading
						// row comes before the data.
						if (curveDataStartRowNumber > 0)
						{
							ReplaceUnits(grid, 0);
						}

						// Holds the last scalar index written, so that tagged rows after it can be
						// blanked below.
						int nextRowIndex = -1;

						for (int row = 0; row < scalar.Count; row++)
						{
							// Empty entries are neither filled nor blanked here and do not advance
							// nextRowIndex.
							string rowValues = scalar.GetString(row);
							if (!string.IsNullOrEmpty(rowValues))
							{
								List<FrameworkElement> curveRow = GetControlsForRowTagged(grid, row);

                                // The first non-empty tagged row becomes the template for cloned
                                // rows. Until one is found, indexes with no tagged controls are
                                // skipped, because filling an empty list does nothing.
                                if (headerRow == null && curveRow.Count > 0)
								{
									headerRow = curveRow;
								}

                                int otherControlCount;
                                int textBlockCount = CountTextBlocks(curveRow, out otherControlCount);

								if (headerRow != null)
								{
									bool addedRow = false;
									// Example: the data starts at grid row 2 and only "row0"
									// exists. Index 0 fills that row. Index 1 clones the template
									// into grid row 3 and tags the clones "row1", and index 2 goes
									// to grid row 4.
									if (curveRow.Count == 0)
									{
										// The child count before insertion marks where InsertRow's
										// clones begin, so that only the clones are tagged.
										int firstNewChild = grid.Children.Count;
										InsertRow(grid, row + curveDataStartRowNumber, headerRow);
										TagInsertedControls(grid, firstNewChild, row);
										curveRow = GetControlsForRowTagged(grid, row);
										addedRow = true;
									}
									else if (textBlockCount == 0)
									{
										int firstNewChild = grid.Children.Count;
										InsertRow(grid, row + curveDataStartRowNumber, headerRow); 
										TagInsertedControls(grid, firstNewChild, row);
										curveRow = GetControlsForRowTagged(grid, row);
                                        addedRow = true;
									}

									if (addedRow)
									{
										// Rectangles spanning rows must grow to cover the newly
										// added row.
										ExtendShading(grid);
									}
								}

								CopyValuesToDataRow(curveRow, rowValues);
								nextRowIndex = row;
							}
						}

						// Stops at the first index with no tagged controls. For example, when a
						// scalar shrinks from 5 entries to 3, rows 3 and 4 are blanked but stay in
						// the grid. An empty scalar blanks from row 0.
						nextRowIndex++;
						List<FrameworkElement> rowControls = GetControlsForRowTagged(grid, nextRowIndex);
						while (rowControls.Count > 0)
						{
							CopyValuesToDataRow(rowControls, string.Empty);
							nextRowIndex++;
							rowControls = GetControlsForRowTagged(grid, nextRowIndex);
						}
					}
				}
			}

			return errorMessage;
		}

		/// <summary>
		/// Tab-separated items go to the row's TextBlocks in list order, skipping other controls,
		/// and any TextBlocks left over are cleared. For example, "1.2\t3.4" over three TextBlocks
		/// fills the first two and empties the third. Items beyond the last TextBlock are dropped.
		/// </summary>
		private static void CopyValuesToDataRow(IList<FrameworkElement> rowControls, string values)
		{
			int index = 0;

			if (!string.IsNullOrEmpty(values))
			{
				var items = values.Split('\t');
				for (int item = 0; item < items.Length; item++)
				{
					TextBlock textBlock = GetTextBlock(rowControls, ref index);
					if (textBlock == null)
					{
						return;
					}
					textBlock.Text = items[item];
				}
			}

			while (index < rowControls.Count)
			{
				TextBlock textBlock = GetTextBlock(rowControls, ref index);
				if (textBlock != null)
				{
                    textBlock.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Only rectangles in grid row 0 that already span more than one row are stretched to the
		/// full row count; single-row rectangles keep their span.
		/// </summary>
		private static void ExtendShading(Grid grid)
		{
			List<FrameworkElement> rowControls = GetControlsForRow(grid, 0);
			foreach (var control in rowControls)
			{
				System.Windows.Shapes.Rectangle rectangle = control as System.Windows.Shapes.Rectangle;
				if (rectangle != null && Grid.GetRowSpan(rectangle) > 1)
				{
					Grid.SetRowSpan(rectangle, grid.RowDefinitions.Count);
				}
			}
		}

		/// <summary>
		/// Works only when the grid sits directly in a StackPanel and a VariablesHandler exists. A
		/// TextBlock whose tag contains "units" (any case) and whose name is the panel name, then
		/// "Heading", then a variable name gets that variable's current units. For example, panel
		/// "Results" and TextBlock "ResultsHeadingXyz" look up "Xyz".
		/// </summary>
		private static void ReplaceUnits(Panel grid, int rowNumber)
		{
			if (grid.Parent != null)
			{
				var parentPanel = grid.Parent as StackPanel;
				if (parentPanel != null)
				{
					IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
					if (variablesHandler != null)
					{
						string variableDescription = parentPanel.Name + "Heading";
						List<FrameworkElement> rowControls = GetControlsForRow(grid, rowNumber);
						foreach (var control in rowControls)
						{
							TextBlock textBlock = control as TextBlock;
							if (textBlock != null)
							{
								var marker = control.Tag as string;
								if (!string.IsNullOrEmpty(marker) && marker.ToLower().Contains("units"))
								{
									string units = string.Empty;
									if (textBlock.Name.StartsWith(variableDescription) && textBlock.Name.Length > variableDescription.Length)
									{
										var variableName = textBlock.Name.Substring(variableDescription.Length);
										IVariableDisplay variable = AsphaltVariableSupport.Instance.FindVariable(variableName);
										if (variable != null)
										{
											string currentUnits = variable.GetCurrentUnits(variablesHandler.VariablePreferences, (VariableOverrideCollection)null);
											if (currentUnits.Length > 0)
											{
												units = "(" + currentUnits + ")";
											}
										}
									}
									// The text is cut at its first line break before "\n(units)"
									// is added, so running this again replaces the unit line
									// instead of stacking it. Without units, only the first line
									// is kept.
									string buildingUnits = textBlock.Text;
									int breakPt = buildingUnits.IndexOf('\r');
									if (breakPt >= 0)
									{
										buildingUnits = buildingUnits.Substring(0, breakPt);
									}
									breakPt = buildingUnits.IndexOf('\n');
									if (breakPt >= 0)
									{
										buildingUnits = buildingUnits.Substring(0, breakPt);
									}
									if (!string.IsNullOrEmpty(units))
									{
										buildingUnits = buildingUnits + '\n' + units;
									}
									textBlock.Text = buildingUnits;
								}
							}
						}					
					}
				}
			}
		}

		/// <summary>
		/// Scans grid rows by Grid.Row. Rows without TextBlocks, such as those holding only lines,
		/// are skipped. A TextBlock tagged "heading..." (any case) marks a heading row and has its
		/// '#' turned into line breaks. Example: row 0 headings, row 1 a line only, row 2 untagged
		/// TextBlocks; the result is 2.
		/// </summary>
		private static int FindFirstDataRow(Grid grid)
		{
			int firstCurveRow = -1;
			for (int rowNumber = 0; rowNumber < grid.RowDefinitions.Count; rowNumber++)
			{
				List<FrameworkElement> rowControls = GetControlsForRow(grid, rowNumber);
				if (rowControls.Count > 0)
				{
					bool hasHeader = false;
					bool hasTextBlock = false;
					foreach (var control in rowControls)
					{
						TextBlock textBlock = control as TextBlock;
						if (textBlock != null)
						{
							hasTextBlock = true;
							var marker = textBlock.Tag as string;
							if (marker != null && marker.StartsWith("heading", true, System.Globalization.CultureInfo.InvariantCulture))
							{
								hasHeader = true;
								FixHeaderItem(control);
							}
						}
					}
					if (hasTextBlock && !hasHeader)
					{
						firstCurveRow = rowNumber;
						break;
					}
				}
			}
			return firstCurveRow;
		}

		private static void FixHeaderItem(FrameworkElement control)
		{
			TextBlock textBlock = control as TextBlock;
			if (textBlock != null)
			{
				string content = textBlock.Text;
				if (!string.IsNullOrEmpty(content))
				{
					// Once the '#' characters are replaced, a later call finds none left, so
					// repeated table builds leave the heading unchanged.
					content = content.Replace('#', '\r');
					textBlock.Text = content;
				}
			}
		}

		private static List<FrameworkElement> GetControlsForRow(Panel grid, int rowNumber)
		{
			var controls = new List<FrameworkElement>();
			foreach (FrameworkElement child in grid.Children)
			{
				if (Grid.GetRow(child) == rowNumber)
				{
					controls.Add(child);
				}
			}
			return controls;
		}

		/// <summary>
		/// Matches a tag of "row" (any case) followed by an integer; "Row12" counts as 12, while
		/// "row" or "rowA" is ignored. Controls come back in child order, which sets the column
		/// order CopyValuesToDataRow fills.
		/// </summary>
		private static List<FrameworkElement> GetControlsForRowTagged(Panel grid, int rowNumber)
		{
			var controls = new List<FrameworkElement>();
			for (int child = 0; child < grid.Children.Count; child++)
			{
				var contentElement = grid.Children[child] as FrameworkElement;
				if (contentElement != null)
				{
					var tag = contentElement.Tag as string;
					if (!string.IsNullOrEmpty(tag)
					  && tag.StartsWith("row", true, System.Globalization.CultureInfo.InvariantCulture)
					  && tag.Length > 3)
					{
						int tagRowDescriptor;
						if (int.TryParse(tag.Substring(3), out tagRowDescriptor)
						  && tagRowDescriptor == rowNumber)
						{
							controls.Add(contentElement);
						}
					}
				}
			}
			return controls;
		}

		/// <summary>
		/// Advances the index past the TextBlock it returns; when none remain, it returns null with
		/// the index at the list end.
		/// </summary>
		private static TextBlock GetTextBlock(IList<FrameworkElement> rowControls, ref int controlIndex)
		{
			TextBlock text = null;
			while (controlIndex < rowControls.Count && text == null)
			{
				TextBlock textBlock = rowControls[controlIndex] as TextBlock;
				if (textBlock != null)
				{
					text = textBlock;
				}
				controlIndex++;
			}
			return text;
		}

		/// <summary>
		/// Nothing happens when the grid has no row definitions. A row number at or past the end
		/// appends a definition copying the last height. Example with 5 definitions and row 3: a
		/// definition with row 2's height is inserted, rows 4 and 3 move to 5 and 4, and the clones
		/// go into row 3. For row 0, no definition is added.
		/// </summary>
		private static void InsertRow(Grid grid, int rowNumber, IEnumerable<FrameworkElement> firstRowControls)
		{
			if (grid.RowDefinitions.Count > 0)
			{
                if (rowNumber >= grid.RowDefinitions.Count && grid.RowDefinitions.Count > 0)
                {
                    var newRowDefinition = new RowDefinition { Height = grid.RowDefinitions[grid.RowDefinitions.Count - 1].Height };
                    grid.RowDefinitions.Add(newRowDefinition);
                }
                else if (rowNumber > 0)
				{
					var newRowDefinition = new RowDefinition {Height = grid.RowDefinitions[rowNumber - 1].Height};
					grid.RowDefinitions.Insert(rowNumber - 1, newRowDefinition);

					for (int reRowNumber = grid.RowDefinitions.Count - 2; reRowNumber >= rowNumber; reRowNumber--)
					{
						List<FrameworkElement> rowControls = GetControlsForRow(grid, reRowNumber);
						foreach (var control in rowControls)
						{
							Grid.SetRow(control, reRowNumber + 1);
						}
					}
				}

				// Only TextBlocks and Lines are cloned, keeping column and z-order; clones start
				// with empty text, and only Lines keep their column span.
				foreach (var control in firstRowControls)
				{
					int columnNumber = Grid.GetColumn(control);

					TextBlock textBlock = control as TextBlock;
					if (textBlock != null)
					{
						var newTextBlock = new TextBlock
						{
							FontSize = textBlock.FontSize,
							FontFamily = textBlock.FontFamily,
							FontWeight = textBlock.FontWeight,
							Height = textBlock.Height,
							HorizontalAlignment = textBlock.HorizontalAlignment,
							VerticalAlignment = textBlock.VerticalAlignment,
							Margin = textBlock.Margin
						};
						AddControlToGrid(grid, rowNumber, newTextBlock, columnNumber, textBlock);
					}
					else
					{
						System.Windows.Shapes.Line line = control as System.Windows.Shapes.Line;
						if (line != null)
						{
							var newLine = new System.Windows.Shapes.Line
							{
								X1 = line.X1,
								Y1 = line.Y1,
								X2 = line.X2,
								Y2 = line.Y2,
								Stroke = line.Stroke,
								StrokeThickness = line.StrokeThickness,
								StrokeEndLineCap = line.StrokeEndLineCap,
								StrokeDashCap = line.StrokeDashCap,
								StrokeStartLineCap = line.StrokeStartLineCap,
								Height = line.Height
							};
							Grid.SetColumnSpan(newLine, Grid.GetColumnSpan(line));
							AddControlToGrid(grid, rowNumber, newLine, columnNumber, line);
						}
					}
				}
			}
		}

		/// <summary>
		/// Tags every child from firstChild onward, so it must follow InsertRow before any other
		/// child is added.
		/// </summary>
		private static void TagInsertedControls(Panel grid, int firstChild, int rowNumber)
		{
			for (int child = firstChild; child < grid.Children.Count; child++)
			{
				var element = grid.Children[child] as FrameworkElement;
				if (element != null)
				{
					element.Tag = "row" + rowNumber;
				}
			}
		}

		private static void AddControlToGrid(Panel grid, int rowNumber, UIElement newControl, int columnNumber, UIElement sourceControl)
		{
			grid.Children.Add(newControl);
			Grid.SetRow(newControl, rowNumber);
			Grid.SetColumn(newControl, columnNumber);
			Panel.SetZIndex(newControl, Panel.GetZIndex(sourceControl));
		}

        private static int CountTextBlocks(IEnumerable<FrameworkElement> controls, out int otherControlCount)
        {
            int count = 0;
            otherControlCount = 0;
            foreach (var control in controls)
            {
                if (control is TextBlock)
                {
                    count++;
                }
                else
                {
                    otherControlCount++;
                }
            }
            return count;
        }

        protected virtual string InitializeOtherControl(FrameworkElement control, string errorMessage, string name)
        {
            Scalar scalar = GetScalar(control);
            if (scalar != null && GetMarker(name) == 'g')
            {
                WindowsFormsHost control2 = control as WindowsFormsHost;
                if (control2 != null)
                {
                    ElteVan child = control2.Child as ElteVan;
                    if (child != null)
                    {
                        AttachGraph(child, scalar);
                    }
                }
                else
                {
                    Image image = control as Image;
                    if (image != null)
                    {
                        AttachGraph(image, scalar);
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Only Images are re-rendered on change; hosted ElteVan graphs are not set up again.
        /// </summary>
        protected virtual void DataToOtherControl(FrameworkElement control)
        {
            Scalar scalar = GetScalar(control);
            if (scalar != null && GetMarker(control.Name) == 'g')
            {
                Image image = control as Image;
                if (image != null)
                {
                    AttachGraph(image, scalar);
                }
            }
        }

        private void AttachGraph(Image image, Scalar scalar)
        {
            if (image != null && ReportHelper != null && scalar != null)
            {
                // The bitmap is sized to the Image's Width and Height and disposed after
                // conversion. WritePixels copies the pixels, so the new Source does not depend on
                // it.
                using (var bitmap = ReportHelper.GetGraph(scalar.Id, Preferences,
                                                        image.Width, image.Height,
                                                        DpiX <= 0 ? -1 : DpiX,
                                                        DpiY <= 0 ? -1 : DpiY))
                {
                    if (bitmap != null)
                    {
                        image.Source = BitmapToBitmapImage(bitmap);
                    }
                }
            }
        }

        private static System.Windows.Media.Imaging.BitmapSource BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
                new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);
            // The target is declared Bgra32 at 360 dpi, and the locked source is copied as Stride
            // × Height bytes before the lock is released.
            System.Windows.Media.Imaging.WriteableBitmap bitmapSource = 
                new System.Windows.Media.Imaging.WriteableBitmap(bitmap.Width, bitmap.Height, 360, 360, PixelFormats.Bgra32, null);
            bitmapSource.WritePixels(new System.Windows.Int32Rect(0, 0, bitmap.Width, bitmap.Height),
                                                    bitmapData.Scan0, bitmapData.Stride*bitmap.Height, bitmapData.Stride);
            bitmap.UnlockBits(bitmapData);
            return bitmapSource;
        }

        private void AttachGraph(ElteVan graph, Scalar scalar)
        {
            if (graph != null && scalar != null)
            {
                ReportHelper.InitializeGraph(graph, scalar.Id);
            }
        }
    }
}
