/*
 * Nested enums name fixed numeric codes for buttons, functions, keys, modifiers and step actions;
 * a member without an explicit value is the previous member's value plus one.
 */
namespace Utils
{
	public static class Enums
	{
		public enum ButtonID
		{
			Unassigned,
			LeftButton,
			RightButton,
			MiddleButton,
			BackwardButton,
			ForwardButton,
			Button6,
			Button7,
			Button8,
			ReservedButton,
			/// <summary>
			/// No member has a value from 10 to 15; ScrollUp through DPILoopDown run from 16 to 21.
			/// </summary>
			ScrollUp = 16,
			ScrollDown,
			DPIUp,
			DPIDown,
			DPILoopUp,
			DPILoopDown,
			PRLoopUp = 28,
			PRLoopDown,
			PRUp,
			PRDown,
			LODLoopUp = 35,
			LODLoopDown,
			/// <summary>
			/// These are declared after the loop pair but numbered lower: LODUp is 33 and LODDown
			/// is 34, while LODLoopUp and LODLoopDown are 35 and 36.
			/// </summary>
			LODUp = 33,
			LODDown,
			DongleBtn1 = 48,
			DongleBtn2,
			DongleBtn3
		}

		public enum ConsumerKey
		{
			MediaEject = 184,
			MuteSound = 226,
			VolumeDown = 234,
			VolumeUp = 233,
			PreviousTrack = 182,
			MediaStop = 183,
			MediaPlayPause = 205,
			NextTrack = 181,
			MediaSelect = 387,
			Calc = 402,
			MyComputer = 404,
			MyExplorer = 406,
			WWWHome = 547,
			WWWRefresh = 551,
			MyMail = 394,
			LightingUp = 111,
			LightingDown = 112,
			SelectApp = 419,
			MyCopy = 539,
			MyCut = 540,
			MyPaste = 541
		}

		public enum DPI
		{
			DPIStageUp = 1,
			DPIStageDown,
			DPIStageLock = 5,
			DPIStageCycleUp,
			DPIStageCycleDown
		}

		public enum FunctionID
		{
			OFF,
			ButtonCode,
			X_Click = 2,
			/// <summary>
			/// No member has the value 3, and the explicit 12 on BatButton leaves 11 unused.
			/// </summary>
			KeyboardCode = 4,
			ConsumerKeys,
			PowerKeys,
			DPI,
			Profile = 8,
			FN,
			Tilt,
			BatButton = 12,
			ReportRate,
			LOD,
			Paring,
			MacroI,
			MacroII,
			MacroIII,
			Lighting,
			HPMode
		}

		public enum LOD
		{
			Up = 1,
			Down,
			LoopUp,
			LoopDown
		}

		public enum Modifier
		{
			/// <summary>
			/// Each modifier is a separate bit, so they combine with bitwise OR; for example,
			/// L_Ctrl | R_Alt gives 0x41.
			/// </summary>
			None = 0,
			L_Ctrl = 1,
			L_Shift = 2,
			L_Alt = 4,
			L_Win = 8,
			R_Ctrl = 0x10,
			R_Shift = 0x20,
			R_Alt = 0x40,
			R_Win = 0x80
		}

		public enum PollingRate
		{
			Up = 1,
			Down,
			LoopUp,
			LoopDown
		}

		public enum PowerKey
		{
			SystemPower = 129,
			SystemSleep,
			SystemWake
		}

		public enum Profile
		{
			ProfileUp = 1,
			ProfileDown,
			ProfileLoopUp,
			ProfileLoopDown
		}
	}
}
