/*
 * Touchable subclass that adds no members of its own.
 */
using UnityEngine;

namespace net.cape.legoelves.puzzle {
public class SolutionButton : Touchable {
	

	
}
	
}
