using UnityEngine;
using System.Collections.Generic;
using utils.extensionmethods;

/**
* Manages all touch related events in the game.
* 
* Primarily used for tapping and drags
* 
* @version 1.0.0
*/
public class TouchManager : MonoBehaviour
{	
	//--------------------------------------
	// PUBLIC PROPERTIES
	//--------------------------------------

	/// <summary>
	/// Gets a value indicating whether touchmanager is active
	/// </summary>
	/// <value>Set this value to true or false to enable manager</value>
	public bool IsActive {
		get{
			return _isActive;
		}
		set{
			_isActive = value;
		}
	}

	//--------------------------------------
	// PRIVATE/PROTECTED MEMBERS
	//--------------------------------------
	[SerializeField]
	private bool ignoreObjectsBehind;
	[SerializeField]
	private bool ignoreTransparentAreas;
	[SerializeField]
	private Camera _overrideMainCamera;
	[SerializeField]
	private bool _isActive = true;

	List<TouchData> _touches = new List<TouchData>();
	

	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------

	// Update is called once per frame
	void Update()
	{
		// While inactive, no new touches start, and held touches are neither ended nor refreshed.
		if ( _isActive )
		{
			CheckTouchInput();
		}
	}

	private void CheckTouchInput()
	{
		//this is if we use multtitouch, if not this returns 0/1 for mouse
		int numofInputs = Utils.GetNumInputPoints();
		for( int i=0; i < numofInputs; i++ )
		{
			Utils.UtilTouch touch = Utils.GetTouch( i );
			
			if( Utils.GetInputPointDown(i) )
			{				
				Vector2 touchPoint = Utils.GetInputPoint(i);
				Ray rayOrigin = _overrideMainCamera == null ? Camera.mainCamera.ScreenPointToRay( touchPoint ) : _overrideMainCamera.ScreenPointToRay( touchPoint );

				// RaycastAll returns hits in no guaranteed order.
				RaycastHit[] hits = Physics.RaycastAll(rayOrigin);

				// Transparency is filtered first, so with both flags set the nearest opaque hit
				// survives, not the nearest hit.
				if (ignoreTransparentAreas) {
					hits = hits.DiscardHitsWithTransparentHitarea();
				}	

				if (ignoreObjectsBehind) {
					hits = hits.OrderByDistance();
					
					// array with single element is intentional optimization
					if (hits.Length > 0) {
						hits = new [] { hits[0] };
					}
				}
				
				// Without ignoreObjectsBehind, every Touchable along the ray gets the touch.
				foreach ( RaycastHit hit in hits)
				{
	
					Touchable touchTarget = hit.collider.gameObject.GetComponent<Touchable>();
					if( touchTarget != null )
					{
						
						TouchData td;
						bool isNewTouch = false;
					
						// A Touchable already holding TouchData gets OnUpdated, not OnPressed, and
						// its data, already listed, moves to this finger.
						if( touchTarget.TouchData == null )
						{
							td = new TouchData();
							isNewTouch = true;
							touchTarget.TouchData = td;
							td.Touchable = touchTarget;					
						}
						else
						{
							td = touchTarget.TouchData;
						}
					
						td.Id = touch.fingerId;
						td.UtilTouch = touch;
						
						Vector3 screenCoords = ToScreenCoord( touch.GetPoint() );
						// z takes the target's depth in place of the plane's.
						td.ScreenPos = new Vector3( screenCoords.x, screenCoords.y, touchTarget.transform.position.z );							
					
						if( !isNewTouch )
						{
							touchTarget.OnUpdated( td );
						}
						else
						{
							touchTarget.OnPressed( td );	
							_touches.Add( td );
						}
					}
					
				}
			}
		}
		
		// Removing inside the loop needs i to step back.
		for (int i=0; i<_touches.Count; i++)
		{
			if( _touches[i].UtilTouch.GetUp() == true )
			{
				EndTouch( _touches[i] );
				_touches.Remove( _touches[i] );
				i--;
			}
		}
		
		// Touches still held get their ScreenPos refreshed every frame.
		LoopExistingTouches();
	}

	private void EndTouch( TouchData td )
	{
		td.Touchable.OnReleased( td );
		// Clearing this lets the next hit start with OnPressed again.
		td.Touchable.TouchData = null;
	}
	
	private void LoopExistingTouches()
	{
		
		foreach (TouchData td in _touches)
		{
			Vector2 touchPoint = td.UtilTouch.GetPoint();
			Vector3 screenCoords = ToScreenCoord( touchPoint );
			td.ScreenPos = new Vector3( screenCoords.x, screenCoords.y, td.Touchable.transform.position.z );							
		}
	}

	private Vector3 ToScreenCoord( Vector2 vector )
	{
		// vector becomes (x, y, 0), so d is 0 and the plane is always world z = 0, whatever the
		// screen point.
		Plane playerPlane = new Plane( new Vector3( 0,0,-1 ), vector );			
		Ray ray = _overrideMainCamera == null ? Camera.mainCamera.ScreenPointToRay( vector ) : _overrideMainCamera.ScreenPointToRay( vector );
		float hitdist = 0.0f;
		playerPlane.Raycast( ray, out hitdist );					
				
		// This is where the ray meets z = 0.
		Vector3 targetPoint = ray.origin + (ray.direction * hitdist);

		return targetPoint;
	}
}
