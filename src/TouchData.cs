using UnityEngine;

/**
* Provides a class to hold information regarding a touched object
* via the TouchManager touch events.
* 
* @version 1.0.0
*/
public class TouchData
{
	//--------------------------------------
	// PUBLIC PROPERTIES
	//--------------------------------------
	
	/// <summary>
	/// Gets or sets the identifier for the touch event.
	/// </summary>
	/// <value>The identifier.</value>
	public int Id{ get; set; }
	
	/// <summary>
	/// Gets or sets the util touch.
	/// </summary>
	/// <value>The util touch.</value>
	public Utils.UtilTouch UtilTouch{ get; set; }
	
	/// <summary>
	/// Gets or sets the screen position converted from a ray.
	/// </summary>
	/// <value>The screen position.</value>
	public Vector3 ScreenPos{ get; set; }
		
	/// <summary>
	/// Gets or sets the touchable target 
	/// </summary>
	/// <value>The touchable pressed on</value>
	public Touchable Touchable{ get; set; }
}
