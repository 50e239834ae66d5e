/*
 * Runs manual checks against the saved player data. Start caches the Persistence singleton, and
 * each Test method then writes sample entries through it, reads them back or clears them, logging
 * results with Debug.Log. The Test methods depend on Start having run first, because they all go
 * through the cached field.
 */
using UnityEngine;

/**
* Persistence test script
* 
* Exercises player save data.
* 
* @version 1.0.1
*/
public class PersistenceTest : MonoBehaviour
{
	//==================================
	// 	PRIVATE PROPERTIES
	//==================================
	private net.cape.legoelves.model.Persistence _persistence;


	//==================================
	// 	PRIVATE METHODS
	//==================================	
	private void Start()
	{
		// Cached once so every Test method shares the same store; calling a Test method before
		// Start would hit a null field and throw.
		_persistence = net.cape.legoelves.model.Persistence.Instance();	
	}

	private void TestIsNewUser()
	{
		Debug.Log( _persistence.IsNewUser );
	}

	private void TestGoldenBricks()
	{
		// The numeric argument groups entries, and the read-back below asks for group 1, printed
		// as level 1. If Persistence keeps groups apart, that read-back lists the four names added
		// under 1: gb_pos0, gb_pos1, gb_pos8 and gb_pos10. gb_pos10 is also added under 2 and
		// gb_pos1 under 3, so the same name appears in more than one group.
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 1, "gb_pos0" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 1, "gb_pos1" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS,  1, "gb_pos8" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 1,  "gb_pos10" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 2, "gb_pos3" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 2, "gb_pos10" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 3, "gb_pos1" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 3, "gb_pos2" );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS, 3, "gb_pos5" );

		PrintStringArray( "Level 1 golden brick: " ,_persistence.GetValues( net.cape.legoelves.model.Persistence.Keys.GOLDEN_BRICKS,  1) );
	}

	private void TestCompletedLevels()
	{
		// Levels are stored by their enum member name through ToString, so these values match the
		// enum names.
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.COMPLETED_LEVEL, Config.Levels.LEVEL_1.ToString() );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.COMPLETED_LEVEL, Config.Levels.LEVEL_2.ToString() );
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.COMPLETED_LEVEL, Config.Levels.LEVEL_3.ToString() );
	}

	private void TestSpecialItems()
	{
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.SPECIAL_ITEMS_FOUND, "TeaPot" );
		
	}

	private void TestUnlocked()
	{
		_persistence.AddValue( net.cape.legoelves.model.Persistence.Keys.UNLOCKED, "Perfume" );	
	}

	private void TestClearAll()
	{
		_persistence.ClearAll();
	}


	/// <summary>
	/// Each item is printed between two separator lines; an empty array prints only the separators,
	/// and a null array throws in the foreach.
	/// </summary>
	private void PrintStringArray( string prefix, string[] arr ) 
	{
		Debug.Log("--------------");
		foreach (string item in arr)
		{
			Debug.Log(prefix + item);
		}
		Debug.Log("--------------");
	}
}
