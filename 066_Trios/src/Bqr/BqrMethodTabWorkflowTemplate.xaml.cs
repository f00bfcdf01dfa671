/*
 * Code-behind for a WPF workflow tab template that exposes its texts, scalar wrappers and skip/gap
 * flags as dependency properties for binding, and shows a picture chosen by name. ImageResource
 * maps names to bitmaps and ImageScalar holds the chosen name. The image control's source is
 * refreshed from that pair in three cases: when either property is assigned from code, when the
 * ImageScalar property changes (SetImage), and when a label's binding updates its target. The
 * button opens ImageSelectDialog and writes the picked name back into ImageScalar.Value.
 */
using System.Collections.Immutable;
using System.Windows;

using CalroVex.Common.VelroLio.Controls;



namespace Trios.Bqr
{
	/// <summary>
	/// Interaction logic for BqrMethodTabWorkflowTemplate.xaml
	/// </summary>
	public partial class BqrMethodTabWorkflowTemplate
	{
		/// <summary>
		/// InitializeComponent loads the XAML and creates SelectedImage, which DisplayImage and
		/// SetImage write to.
		/// </summary>
		public BqrMethodTabWorkflowTemplate()
		{
			InitializeComponent();
		}

	#region ExpanderText

		public static readonly DependencyProperty ExpanderTextProperty = DependencyProperty.Register("ExpanderText", typeof(string), typeof(BqrMethodTabWorkflowTemplate));

		public string ExpanderText
		{
			get { return (string)GetValue(ExpanderTextProperty); }
			set { SetValue(ExpanderTextProperty, value); }
		}
	#endregion

	#region TitleScalar

		/// <summary>
		/// The scalar properties hold wrapper objects rather than plain strings; none of these has
		/// a change callback, so replacing one only updates what binds to it.
		/// </summary>
		public static readonly DependencyProperty TitleScalarProperty =
			DependencyProperty.Register(nameof(TitleScalar), typeof(CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(BqrMethodTabWorkflowTemplate));

		public CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty TitleScalar
		{
			get => (CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(TitleScalarProperty);
			set => SetValue(TitleScalarProperty, value);
		}

	#endregion

	#region InstructionScalar

		public static readonly DependencyProperty InstructionScalarProperty =
			DependencyProperty.Register(nameof(InstructionScalar), typeof(CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(BqrMethodTabWorkflowTemplate));

		public CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty InstructionScalar
		{
			get => (CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(InstructionScalarProperty);
			set => SetValue(InstructionScalarProperty, value);
		}

	#endregion

	#region ActionScalar

		public static readonly DependencyProperty ActionScalarProperty =
			DependencyProperty.Register(nameof(ActionScalar), typeof(CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(BqrMethodTabWorkflowTemplate));

		public CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty ActionScalar
		{
			get => (CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(ActionScalarProperty);
			set => SetValue(ActionScalarProperty, value);
		}

	#endregion

	#region ImageScalar

		/// <summary>
		/// SetImage is the only change callback in this class, so a new ImageScalar object
		/// refreshes the image even when it is set through a binding, which bypasses the CLR
		/// setter.
		/// </summary>
		public static readonly DependencyProperty ImageScalarProperty =
			DependencyProperty.Register(nameof(ImageScalar), typeof(CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty), typeof(BqrMethodTabWorkflowTemplate), new PropertyMetadata(SetImage));

		public CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty ImageScalar
		{
			get => (CalroVex.VelroLio.SupportClasses.ScalarWrappers.IScalarStringProperty)GetValue(ImageScalarProperty);
			set
			{
				// Bindings and XAML call SetValue directly, so this extra DisplayImage call runs
				// only when the property is assigned from code.
				SetValue(ImageScalarProperty, value);
				DisplayImage();
			}
		}

	#endregion

	#region GapScalar

		/// <summary>
		/// GapScalar uses the validatable scalar type, unlike the string scalars above.
		/// </summary>
		public static readonly DependencyProperty GapScalarProperty =
			DependencyProperty.Register(nameof(GapScalar), typeof(CalroVex.VelroLio.SupportClasses.ScalarWrappers.IValidatableScalarProperty), typeof(BqrMethodTabWorkflowTemplate));

		public CalroVex.VelroLio.SupportClasses.ScalarWrappers.IValidatableScalarProperty GapScalar
		{
			get => (CalroVex.VelroLio.SupportClasses.ScalarWrappers.IValidatableScalarProperty)GetValue(GapScalarProperty);
			set => SetValue(GapScalarProperty, value);
		}

	#endregion

	#region GapText

		public static readonly DependencyProperty GapTextProperty =
			DependencyProperty.Register(nameof(GapText), typeof(string), typeof(BqrMethodTabWorkflowTemplate));

		public string GapText
		{
			get => (string)GetValue(GapTextProperty);
			set => SetValue(GapTextProperty, value);
		}

	#endregion

	#region SkipText

		public static readonly DependencyProperty SkipTextProperty =
			DependencyProperty.Register(nameof(SkipText), typeof(string), typeof(BqrMethodTabWorkflowTemplate));

		public string SkipText
		{
			get => (string)GetValue(SkipTextProperty);
			set => SetValue(SkipTextProperty, value);
		}

	#endregion

	#region Skippable

		/// <summary>
		/// Registered without metadata, these bool flags default to false, and the reference-typed
		/// properties in this class default to null.
		/// </summary>
		public static readonly DependencyProperty SkippableProperty =
			DependencyProperty.Register(nameof(Skippable), typeof(bool), typeof(BqrMethodTabWorkflowTemplate));

		public bool Skippable
		{
			get => (bool)GetValue(SkippableProperty);
			set => SetValue(SkippableProperty, value);
		}

	#endregion

	#region Skipped

		public static readonly DependencyProperty SkippedProperty =
			DependencyProperty.Register(nameof(Skipped), typeof(bool), typeof(BqrMethodTabWorkflowTemplate));

		public bool Skipped
		{
			get => (bool)GetValue(SkippedProperty);
			set => SetValue(SkippedProperty, value);
		}

	#endregion

	#region ShowGap

		public static readonly DependencyProperty ShowGapProperty =
			DependencyProperty.Register(nameof(ShowGap), typeof(bool), typeof(BqrMethodTabWorkflowTemplate));

		public bool ShowGap
		{
			get => (bool)GetValue(ShowGapProperty);
			set => SetValue(ShowGapProperty, value);
		}

	#endregion

	#region ImageResource

		/// <summary>
		/// ImageResource has no change callback; when it arrives through a binding, the picture is
		/// refreshed by SetImage, by the label handler or by a later code assignment.
		/// </summary>
		public static readonly DependencyProperty ImageResourceProperty =
			DependencyProperty.Register(nameof(ImageResource), typeof(IImmutableDictionary<string, System.Windows.Media.Imaging.BitmapImage>), typeof(BqrMethodTabWorkflowTemplate));

		public IImmutableDictionary<string, System.Windows.Media.Imaging.BitmapImage> ImageResource
		{
			get => (IImmutableDictionary<string, System.Windows.Media.Imaging.BitmapImage>)GetValue(ImageResourceProperty);
			set
			{
				SetValue(ImageResourceProperty, value);
				DisplayImage();
			}
		}

	#endregion
	#region users interactions
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// The dialog receives the same name-to-bitmap map; ImageScalar must already be set,
			// since a confirmed choice is written into its Value.
			var dialog = new ImageSelectDialog(ImageResource);
			// ShowDialog returns a nullable result and .Value requires it to be non-null; only
			// true stores the choice.
			if (dialog.ShowDialog().Value)
			{
				ImageScalar.Value = dialog.SelectedImageName;
			}
		}
	#endregion

		/// <summary>
		/// Shows the bitmap named by ImageScalar.Value only when both properties are set and the
		/// name is a key; otherwise the previous source is kept, e.g. a map holding only "a" with
		/// Value "b" leaves the old picture.
		/// </summary>
		private void DisplayImage()
		{
			var imageResource = ImageResource;
			var imageScalar = ImageScalar;
			if ((imageResource != null) && (imageScalar != null))
			{
				var imageName = imageScalar.Value;
				// ContainsKey throws on a null key for the standard immutable dictionaries, so a
				// scalar with a null Value is skipped here.
				if ((imageName != null) && imageResource.ContainsKey(imageName))
				{
					SelectedImage.Source = imageResource[imageName];
				}
			}
		}

		/// <summary>
		/// Raised when a binding with target-update notification pushes a value into the label;
		/// each such update re-runs the name lookup.
		/// </summary>
		private void Label_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
		{
			DisplayImage();
		}

		/// <summary>
		/// Static callback, so it reaches instance state through d, which is this control; it
		/// repeats DisplayImage's checks and returns early when the scalar is null, leaving the
		/// current picture.
		/// </summary>
		private static void SetImage(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var That = (BqrMethodTabWorkflowTemplate)d;
			var imageResource = That.ImageResource;
			var imageScalar = That.ImageScalar;
			if (imageScalar == null)
			{
				return;
			}
			var imageName = imageScalar.Value;
			if ((imageResource != null) && (imageName != null) && imageResource.ContainsKey(imageName))
			{
				That.SelectedImage.Source = imageResource[imageName];
			}
		}
	}
}
