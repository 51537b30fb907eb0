/*
 * Holds the string keys that name the game's background music, sound effects and effect assets in
 * one static class, so every caller uses the same spelling.
 */
namespace AssemblyCSharp
{
	//这个类定义了全游戏的通用宏
	public static class GameDefine
	{
		/// <summary>
		/// Background tracks: one for normal play and one for fever mode.
		/// </summary>
		public static readonly string BGM_GAME = "Bgm_Game";
		public static readonly string BGM_FEVER = "Bgm_Fever";
		/// <summary>
		/// A base selection sound, followed by numbered variants 1 to 10.
		/// </summary>
		public static readonly string SOUND_SELECT = "Sound_Select";
		public static readonly string SOUND_SELECT_1 = "Sound_Select_1";
		public static readonly string SOUND_SELECT_2 = "Sound_Select_2";
		public static readonly string SOUND_SELECT_3 = "Sound_Select_3";
		public static readonly string SOUND_SELECT_4 = "Sound_Select_4";
		public static readonly string SOUND_SELECT_5 = "Sound_Select_5";
		public static readonly string SOUND_SELECT_6 = "Sound_Select_6";
		public static readonly string SOUND_SELECT_7 = "Sound_Select_7";
		public static readonly string SOUND_SELECT_8 = "Sound_Select_8";
		public static readonly string SOUND_SELECT_9 = "Sound_Select_9";
		public static readonly string SOUND_SELECT_10 = "Sound_Select_10";
		public static readonly string SOUND_FEVER = "Sound_Fever";
		public static readonly string SOUND_TIMEOVER = "Sound_Timeover";
		/// <summary>
		/// Combo sounds 1 to 5; unlike the select keys, these have no underscore before the number.
		/// </summary>
		public static readonly string SOUND_COMBO_1 = "Sound_Combo1";
		public static readonly string SOUND_COMBO_2 = "Sound_Combo2";
		public static readonly string SOUND_COMBO_3 = "Sound_Combo3";
		public static readonly string SOUND_COMBO_4 = "Sound_Combo4";
		public static readonly string SOUND_COMBO_5 = "Sound_Combo5";
		/// <summary>
		/// These keys are lower case or short, and do not follow the Sound_ naming used above.
		/// </summary>
		public static readonly string SOUND_TIMELACK = "timelack";
		public static readonly string SOUND_EXPLODE = "explode";
		public static readonly string SOUND_ERROR = "error";
		public static readonly string SOUND_321 = "321";
		public static readonly string SOUND_Ready = "V_ready";
		public static readonly string SOUND_CLICK = "Sound_Click";	
		
		/// <summary>
		/// Effect keys: two share the Effect_Bomb stem and three share the Effect_baozha stem.
		/// </summary>
		public static readonly string EFFECT_BOMB = "Effect_Bomb";
		public static readonly string EFFECT_BOMB1 = "Effect_Bomb1";
		public static readonly string EFFECT_BAOZHA01 = "Effect_baozha01";
		public static readonly string EFFECT_BAOZHA02 = "Effect_baozha02";
		public static readonly string EFFECT_BAOZHA03 = "Effect_baozha03";
	}
}
