/*
 * Image choices numbered from zero after Invalid at -1; the explicit values from Client onward
 * continue that sequence, so no two members share a value.
 */
namespace CalroVex.CommonComponents.TartUI
{
	public enum StatPanelImage {
		Invalid = -1,
		Clock,
		Instrument,
		Error,
		Question,
		Warning,
		Disk_blue_information,
		Disk_blue_error,
		Gear_Run,
		Gear_Pause,
		Gear_Stop,
		thermometer,
		Red,
		Green,
		Yellow,
		Blue,
		White,
		End,
		NoImage,
		Client = 18,
		GraySphere = 19,
		Master = 20,
		Multi_x = 21,
		Check = 22,
		Cross = 23,
	}
}
