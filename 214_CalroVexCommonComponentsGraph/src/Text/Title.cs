using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;

using CalroVex.Utils.PropertyHandling;
using CalroVex.Utils;
using CalroVex.CommonComponents.Graph.Helpers;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Title represents the title text associated with a GraphPage.
	/// </summary>
	internal class Title : TextBaseObject, ITitle
	{
		/// <summary>
		/// Written with every title; raise it only together with a matching change in how
		/// FastReadContent reads the content.
		/// </summary>
		private const int SerializationVersion = 1;

		#region Constructors

		public Title(MainGraph mainGraph) : base(mainGraph, GraphObjectActions.AllNoDeleteOrCopy)
		{
			SetTitleDefaults();
		}

		/// <summary>
		/// Used for deserialization only. All of the data is loaded during deserialization.
		/// </summary>
		protected Title()
		{
		}

		#endregion Constructors

		#region Properties

		[Browsable(false)]
		public override GraphObjectType ObjectType
		{
			get
			{
				return GraphObjectType.Title;
			}
		}

		[Browsable(false)]
		public override DrawingPart ObjectDrawingPart
		{
			get
			{
				return DrawingPart.Title;
			}
		}

		/// <summary>
		/// If title should be displayed or not.
		/// </summary>
		[LocalizedCategory("Text_Category")]
		[PropertyOrder(19)]
		[DefaultValue(true)]
		[TypeConverter(typeof(YesNoBooleanConverter))]
		[Browsable(false)]
		public bool TitleIsDisplayed
		{
			get
			{
				return Visible;
			}
			set
			{
				if (Visible != value)
				{
					// The change is recorded as one undoable command that also triggers a resize
					// and a visibility update; nothing is recorded when the value does not change.
					GraphCommand cmd = StartChangeTextSettings("TitleIsDisplayed");

					// Inline editing is turned off only when a visible title is being hidden.
					if (Visible)
					{
						// When title is not visible, of course it is not in edit mode,
						IsInlineEditing = false;
					}

					Visible = value;
					CompleteChangeTextSettings(cmd, ObjectNeedsResizing.Yes, ObjectVisibilityChanged.Yes);
				}
			}
		}
        
		/// <summary>
		/// Overrides the setting in graph object to make the graph title show in the selected objects property grid.
		/// </summary>
		[Browsable(false)]
		public override bool ShowPropertiesIfHidden
		{
			get
			{
				// Whether a hidden title still shows in the property grid depends on the parent
				// page allowing a title, so a parent is required here.
				CheckParameter.ForNull(Parent, null);
				return Parent.TitleAllowed;
			}
		}

		public override string ObjectName
		{
			get
			{
				return Resources.Title_Name;
			}
		}

		[Browsable(false)]
		public override string MenuName
		{
			get
			{
				// The menu depends on whether the text is being edited inline.
				return (IsInlineEditing) ? "GraphTabInlineEdit" : "GraphTabTitle";
			}
		}

		#endregion Properties

		#region IFastSerializable Members

		public short ObjectTypeId
		{
			get
			{
				// This id is written into the stream and checked on reading, so changing it makes
				// previously saved titles unreadable.
				return 8731;
			}
		}

		/// <summary>
		/// Object content fast read handler. It is called from FastRead.
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
			return base.FastRead(reader, log, o);
		}

		/// <summary>
		/// Object contents fast write handler. It is called from FastWrite.
		/// </summary>
		private void FastWriteContent(BinaryWriter writer, object o)
		{
			GraphPartsToStore objectToSerialize = GraphPartsToStore.All;
			if (o != null)
			{
				// We are serializing Graph Object partially.
				objectToSerialize = (GraphPartsToStore) o;
				// A partial write that excludes TitleText still writes the base object, but adds
				// IgnoreText so the title's text itself is left out of the stream.
				if (!objectToSerialize.HasFlag(GraphPartsToStore.TitleText))
				{
					objectToSerialize |= GraphPartsToStore.IgnoreText;
				}
			}
			base.FastWrite(writer, objectToSerialize);
		}

		[Browsable(false)]
		public byte Version
		{
			get
			{
				return SerializationVersion;
			}
		}

		// When deserializing don't allocate new ones with constructors, since not all data has been read yet, and in many cases
		// constructors have side effect registering with the Graph, that is not desired here. Instead call the parameter less
		// constructor, which just instantiates the object. 
		public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// The helper checks the stored type id and version before any content is read; content
			// is read only when PreRead succeeds, and PostRead then runs to finish the record.
			FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte bytesWritten;
			int bytesRead;
			bool succeeded = readHelper.PreRead(out bytesWritten, out bytesRead);
			if (succeeded)
			{
				succeeded = FastReadContent(reader, log, o);
				readHelper.PostRead();
			}
			return succeeded;
		}

		public override void FastWrite(BinaryWriter writer, object o)
		{
			// PreWrite and PostWrite bracket the content with the type id and version that
			// FastRead checks, so the order of these three calls must stay as it is.
			FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
			writeHelper.PreWrite();
			FastWriteContent(writer, o);
			writeHelper.PostWrite();
		}

		#endregion IFastSerializable Members

		#region Methods

		/// <summary>
		/// Resets object settings to default values.
		/// </summary>
		public override void ResetToDefaults()
		{
			GraphObjectResetEventArgs cmd = new GraphObjectResetEventArgs(this);
			// The reset is wrapped between the before and after notifications so it can be undone
			// as one text settings change.
			OnBeforeResetToDefaults(cmd, GraphAction.TextSettingsChanged, "Title_Reset");
			base.ResetToDefaults();

			// Runs after the base reset so the title's own look (centered at top, black, 14 point)
			// replaces the generic text defaults.
			SetTitleDefaults();

			OnAfterResetToDefaults(cmd);
		}

		private void SetTitleDefaults()
        {
			BorderStyle = BorderStyle.None;
			XPosition = XDisplayPosition.Center;
			YPosition = YDisplayPosition.Top;
			FullyDockedY = true;
			// Zero transparency is what this class uses for a transparent background.
			Transparency = 0; // Make sure background is transparent.
			TextColor = Color.Black;
			BorderColor = Color.DimGray;

			Font = FontSettings.GetDefaultFontSettings(14F);

		}

		/// <summary>
		/// Prepares the menu item for the current selection.
		/// </summary>
		/// <param name="mi">The item to tweak.</param>
		/// <param name="selection">The selection at the time of the command.</param>
		public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			switch (mi.MenuCmd)
			{
				case "GraphObjectHide":
					// Hide stays available for the title, and handling it here keeps the base
					// class from changing its state.
					mi.Enabled = true;
					return true;
			}
			return base.TweakMenuItem(mi, selection);
		}

		/// <summary>
		/// Determines if the command is supported by this graph object type.
		/// </summary>
		/// <param name="command">The command to test for support.</param>
		/// <param name="selection">The selection at the time of the command.</param>
		public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
		{
			// Hide is supported even though the object allows neither deleting nor copying.
			return (command == "GraphObjectHide") || base.IsCommandSupported(command, selection);
		}

		/// <summary>
		/// Peforms the action requested by the selected menu item.
		/// </summary>
		/// <param name="mi">Item that was selected in a menu.</param>
		/// <param name="selection">The selection at the time of the command.</param>
		public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			CheckParameter.ForNull(mi, null);

			// Different handling
			switch (mi.MenuCmd)
			{
				case "GraphObjectHide":
					// Going through the property makes hiding undoable and ends any inline
					// editing.
					TitleIsDisplayed = false;
					return true;
			}

			// Let the base class do the rest
			return base.HandleCommand(mi, selection);
		}

		/// <summary>
		/// Returns a string representation of the title text.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Resources.Title_Name;
		}

		protected override string ItemTextSelection
		{
			get { return Resources.TitleInlineEditToolTipName; }
		}

		protected override string ItemAllText
		{
			get { return Resources.TitleAllTextToolTipName; }
		}

		#endregion Methods
	}
}
