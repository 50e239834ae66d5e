/*
 * Holds cutscene file names per element, one each; EndGameSequence picks a list by level and plays
 * its entries in order under "Cutscenes/". The arrays can use the constants declared below them
 * because constants are compile-time values.
 */
namespace net.cape.legoelves.view.endgamesequence
{
	public class EndGameSequencePaths {
		public static string[] AirCutscenes = new string[] {
			AirCutscene3
		};
		
		public static string[] EarthCutscenes = new string[] {
			EarthCutscene3
		};
		
		public static string[] FireCutscenes = new string[] {
			FireCutscene3
		};
		
		public static string[] WaterCutscenes = new string[] {
			WaterCutscene3
		};
		
		public static string[] SkyraCutscenes = new string[] {
			SkyraCutscene3
		};
		
		private const string AirCutscene3 = "RE_Gesture_3.mp4";
		private const string EarthCutscene3 = "SP_Gesture_3.mp4";
		private const string FireCutscene3 = "LA_Gesture_3.mp4";
		private const string WaterCutscene3 = "IZ_Gesture_3.mp4";
		private const string SkyraCutscene3 = "SK_Gesture_3.mp4";

	}

}
