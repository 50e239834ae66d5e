/*
 * Nests an enum of five character names inside GameCharacters.
 */
using UnityEngine;

public class GameCharacters
{
	public enum NAME {
		Farran,
		Azari,
		Emily,
		Aira,
		Naida
	}
}
