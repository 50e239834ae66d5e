/*
 * Holds compile-time feature switches, the scene name loaded after startup, a five-value Levels
 * enum and two five-entry string arrays, the same count as the levels.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
    public const bool ENABLE_LEVEL_CHEAT = false;
    public const bool ENABLE_ALL_LEVELS = false;
	
	public const bool ENABLE_ALL_CHARACTER_ITEMS = false;
	
	public const bool USE_OBB_LOADING = true;
	
	public static string STARTUP_SCENE = "MainMenu";
	
	public enum Levels
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4,
		LEVEL_5
	}
	
	public static string[] LevelPrefixes = { "IZ", "SP", "LA", "RE", "SK" };
	
	public static string[] LevelCharacterNames = { "naida", "farran", "azari", "aira", "emily" };
}
