using UnityEngine;

/**
* Attach this script to objects that can be touched via
* a tap and maninpulated by proving different events.
* 
* @version 1.0.0
*/
public class Touchable : MonoBehaviour
{
	//--------------------------------------
	// PUBLIC PROPERTIES
	//--------------------------------------
	
	/// <summary>
	/// Gets or sets the touch data.
	/// </summary>
	/// <value>The touch data.</value>
	public TouchData TouchData{ get; set; }
	
	//-------------------------------------------
	// PUBLIC EVENTS
	//-------------------------------------------
	public delegate void TouchableEventHandler( Touchable t );
	
	/// <summary>
	/// Occurs when the touch is first pressed down.
	/// </summary>
	public event TouchableEventHandler OnTouchDown;
	
	/// <summary>
	/// Occurs when the touch is released.
	/// </summary>
	public event TouchableEventHandler OnTouchUp;
	
	/// <summary>
	/// Occurs when the touch is continuously pressed and active.
	/// </summary>
	public event TouchableEventHandler OnTouchRepeated;

	//--------------------------------------
	// PUBLIC/PROTECTED METHODS
	//--------------------------------------
	
	/// <summary>
	/// Raises the pressed event, usually propagates to the event listeners.
	/// </summary>
	/// <param name="td">TouchData.</param>
	public virtual void OnPressed( TouchData td )
	{
		// The event is null while it has no subscribers, so it is checked before raising.
		if( OnTouchDown != null )
			OnTouchDown( this );
	}
	
	/// <summary>
	/// Raises the released event, usually propagates to the event listeners.
	/// </summary>
	/// <param name="td">TouchData.</param>
	public virtual void OnReleased( TouchData td )
	{
		// TouchManager raises this when the tracked finger or mouse button is released.
		if( OnTouchUp != null )
			OnTouchUp( this );
	}
	
	/// <summary>
	/// Raises the update event, usually propagates to the event listeners.
	/// </summary>
	/// <param name="td">TouchData.</param>
	public virtual void OnUpdated( TouchData td )
	{
		// TouchManager raises this only when a new press lands on a Touchable already being
		// touched, not every frame.
		if( OnTouchRepeated != null )
			OnTouchRepeated( this );
	}
	
}
