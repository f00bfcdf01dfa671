/*
 * Undo/redo commands for the thermal UI. The abstract base makes Redo repeat Do and gives
 * subclasses OnValueChanged, which raises ValueChanged after each change so that subscribers such
 * as ExperimentPropertiesWrap can refresh their cached state. Grid commands set a possibly nested
 * UltraGrid property by reflection and can be grouped, while the bar color and bar font commands
 * call setters on a ThermalRunTab with stored before and after values. Every Do and Undo here
 * returns true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
    abstract class ThermalUndoRedoCommand : IUndoRedoCommand
    {
        protected ThermalUndoRedoCommand() {}

        public abstract bool Do();
        public abstract bool Undo();

        /// <summary>
        /// Redo keeps no separate state: it reapplies the after values by calling Do, which also
        /// raises ValueChanged again.
        /// </summary>
        public bool Redo()
        {
            return Do();
        }

        
        /// <summary>
        /// Returns the display name of the operation.
        /// </summary>
        /// <returns>The display name, or an empty string if none was set.</returns>
        public string Name()
        {
            return name;
        }

		/// <summary>
		/// Execute always throws; commands run through Do, Undo and Redo instead.
		/// </summary>
		public void Execute()
		{
			throw new Exception(Resources.ThermalUndoRedoCommand_Execute_The_method_or_operation_is_not_implemented_);
		}

		protected void OnValueChanged()
		{
            var eventHandler = ValueChanged;
            if (eventHandler != null) ValueChanged(this, EventArgs.Empty);
		}

        public event EventHandler ValueChanged;
        
        /// <summary>
        /// Only the bar color and font commands set name; the grid commands keep this empty
        /// default.
        /// </summary>
        protected string name = "";
    }


    class GridViewUndoRedoCommand : ThermalUndoRedoCommand
    {
        readonly UltraGrid grid;
        readonly string[] propertyList;
        readonly object valueBefore;
        readonly object valueAfter;

        /// <summary>
        /// A dotted path such as "A.B.C" is split into ["A","B","C"]: each segment except the last
        /// is read in turn starting from the grid, and the last one is set.
        /// </summary>
        public GridViewUndoRedoCommand(UltraGrid gridIn, [Localizable(false)] string propertyToSetIn, object valueBeforeIn, object valueAfterIn)
        {
            grid = gridIn;
            propertyList = propertyToSetIn.Split('.');
            valueBefore = valueBeforeIn;
            valueAfter = valueAfterIn;
        }

        /// <summary>
        /// A write-only property: assigning to it performs the reflection walk and the final set.
        /// </summary>
        object SetGridValue
        {
            set 
            { 
                object objectToModify = grid;
            
                // For "A.B" the loop reads grid.A only and B is then set on that result; a path
                // with no dot skips the loop and sets the property on the grid itself.
                for(var i=0; i<propertyList.Length-1; ++i)
                {
                    var name = propertyList[i];

                    // A null intermediate ends the walk, and because objectToModify stays null
                    // nothing is set.
                    if(objectToModify == null)
                    {
                        break;
                    }

                    var prop = objectToModify.GetType().GetProperty(name);

                    // A segment that GetProperty does not find yields null, which also ends in no
                    // set, with no error raised.
                    objectToModify = prop != null ? prop.GetValue(objectToModify, null) : null;
                }

                if(objectToModify != null)
                {
                    var prop = objectToModify.GetType().GetProperty(propertyList[propertyList.Length - 1]);
                    if (prop != null)
                    {
                        prop.SetValue(objectToModify, value, null);
                    }
                }
            }
        }

        public override bool Do()
        {
            SetGridValue = valueAfter;
            OnValueChanged();
            return true;
        }

        public override bool Undo()
        {
            SetGridValue = valueBefore;
            OnValueChanged();
            return true;
        }
    }

    class GridViewUndoRedoGroupCommand : ThermalUndoRedoCommand
    {
        readonly GridViewUndoRedoCommand[] commands;

        public GridViewUndoRedoGroupCommand(GridViewUndoRedoCommand[] commandsIn)
        {
            commands = commandsIn;
        }

        #region ThermalUndoRedoCommand Overrides
        /// <summary>
        /// Runs each member command in array order; the members raise their own ValueChanged events
        /// and the group raises none.
        /// </summary>
        public override bool Do()
        {
            foreach (var t in commands) t.Do();
            return true;
        }

        public override bool Undo()
        {
            // Undo also walks the array forward, in the same order as Do.
            foreach (var t in commands) t.Undo();
            return true;
        }
        #endregion
    }

    class ThermalBarColorUndoRedoCommand : ThermalUndoRedoCommand
    {
        readonly ThermalRunTab experimentTab;
        TAColor colorBefore;
        TAColor colorAfter;
        readonly ThermalRunTab.Bars barToChange;

        public ThermalBarColorUndoRedoCommand(string nameIn, ThermalRunTab experimentTabIn, TAColor colorBeforeIn, TAColor colorAfterIn, ThermalRunTab.Bars barToChangeIn)
        {
            name = nameIn;
            experimentTab = experimentTabIn;
            colorBefore = colorBeforeIn;
            colorAfter = colorAfterIn;
            barToChange = barToChangeIn;
        }

        #region ThermalUndoRedoCommand Overrides

        public override bool Do()
        {
            // Applies the after color to the chosen bar, then raises ValueChanged so listeners can
            // read the tab's new state.
            experimentTab.SetBarColor(barToChange, colorAfter.Color, true);
            OnValueChanged();
            return true;
        }

        public override bool Undo()
        {
            experimentTab.SetBarColor(barToChange, colorBefore.Color, true);
            OnValueChanged();
            return true;
        }
        #endregion
    }

	class ThermalFontUndoRedoCommand : ThermalUndoRedoCommand
	{
		readonly ThermalRunTab experimentTab;

		readonly string fontNameAfter;
		readonly double fontSizeAfter;
		readonly Color fontColorAfter;

		readonly string fontNameBefore;
		readonly double fontSizeBefore;
		readonly Color fontColorBefore;

	    /// <summary>
	    /// The after values come before the before values in the parameter list, and callers must
	    /// pass them in that order.
	    /// </summary>
	    public ThermalFontUndoRedoCommand(string nameIn, ThermalRunTab experimentTabIn, 
            string fontNameAfterIn, double fontSizeAfterIn, Color fontColorAfterIn, 
            string fontNameBeforeIn, double fontSizeBeforeIn, Color fontColorBeforeIn)
		{
			name = nameIn;
			experimentTab = experimentTabIn;

			fontNameBefore = fontNameBeforeIn;
			fontSizeBefore = fontSizeBeforeIn;
			fontColorBefore = fontColorBeforeIn;

			fontNameAfter = fontNameAfterIn;
			fontSizeAfter = fontSizeAfterIn;
			fontColorAfter = fontColorAfterIn;
		}

		#region ThermalUndoRedoCommand Overrides

		public override bool Do()
		{
			// Name, size and color are applied together, so a command that changes only one of
			// them still rewrites the other two with its stored values.
			experimentTab.SetBarFont(fontNameAfter, fontSizeAfter, fontColorAfter, true);
			OnValueChanged();
			return true;
		}

		public override bool Undo()
		{
			experimentTab.SetBarFont(fontNameBefore, fontSizeBefore, fontColorBefore, true);
			OnValueChanged();
			return true;
		}
		#endregion
	}

}
