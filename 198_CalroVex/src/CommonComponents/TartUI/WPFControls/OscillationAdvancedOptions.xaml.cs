/*
 * Strain-advanced options control that turns its settings into text for advanced dialogs. When
 * hidden it returns an empty string. Otherwise it writes the strain type combo, followed by either
 * the motor block or the non-continuous strain fields, chosen by the combo's selected index.
 */
using System.Text;
using System.Windows.Controls;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationControlledStrainAdvanced.xaml
	/// </summary>
	public partial class OscillationControlledStrainAdvanced : UserControl
	{
		public OscillationControlledStrainAdvanced()
		{
			this.InitializeComponent();
		}

		public override string ToString()
		{
			if (IsVisible)
			{
				StringBuilder sb = new StringBuilder();
				
				// Strain type combo
				sb.Append(this.StrainTypeCombo.ToString());

				// Continuous Strain stuff 

				// Motor Mode
				if (this.StrainTypeCombo.SelectedIndex == 2)
				{
					// Index 2 takes the motor path; every other index, including -1 for no
					// selection, takes the else branch.
					sb.Append(MotorBlock.ToString());
				}

				// non continuous Strain stuff
				else
				{
					// Initial stress and lower torque limit run together with no line break, and
					// each later field ends its own line.
					sb.Append(this.InitialStressCombo.ToString());
					sb.Append(this.LowerTorqueLimit.ToString());
					sb.AppendLine();
					sb.Append(this.NumOfTries.ToString());
					sb.AppendLine();
					sb.Append(this.InitTolerance.ToString());
					sb.AppendLine();
					sb.Append(this.StoreAllTries.ToString());
					sb.AppendLine();
				}
				return sb.ToString();
			}
			else
				return string.Empty;
		}
	}
}
