/*
 * Static input helpers hide the difference between the editor and a device. In the editor, with
 * REMOTETESTING false, mouse button 0 acts as a single touch; otherwise Input.touches is read.
 * UtilTouch tracks one finger by fingerId and finds it again in Input.touches on each query.
 * niceRanRange averages random draws.
 */
using UnityEngine;

public class Utils : MonoBehaviour {

	/// <summary>
	/// While false, the editor always takes the mouse path.
	/// </summary>
	private static bool REMOTETESTING = false;
	/// <summary>
	/// In the editor, GetTouch always returns this one shared instance, and its fingerId stays 0.
	/// </summary>
	private static UtilTouch mtouch = new UtilTouch();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// In the editor this is 1 only on the frame the button goes down, so a held button counts as 0
	/// inputs.
	/// </summary>
	public static int GetNumInputPoints()
	{
		//use these on editor
		if( !REMOTETESTING && Application.isEditor)
			return Input.GetMouseButtonDown(0) == true ? 1 : 0;
		else
			return Input.touches.Length;
	}
	
	public static Vector2 GetInputPoint(int id)
	{
		//use these on editor
		if( !REMOTETESTING && Application.isEditor)
			return Input.mousePosition;
		else
			return Input.touches[id].position;
	}
	
	public static bool GetInputPointDown(int id)
	{
		//use these on editor
		if( !REMOTETESTING && Application.isEditor)
			return Input.GetMouseButtonDown(0);
		else
			return Input.touches[id].phase == TouchPhase.Began;
	}
	
	public static UtilTouch GetTouch(int id)
	{
		if( !REMOTETESTING && Application.isEditor)
			return mtouch;
		else
		{
			UtilTouch ut = new UtilTouch();
			ut.myTouch = Input.touches[id];
			ut.fingerId = Input.touches[id].fingerId;
			return ut;
		}
	}
	
	public static bool GetInputPointUp(int id)
	{
		//use these on editor
		if( !REMOTETESTING && Application.isEditor)
			return Input.GetMouseButtonUp(0);
		else 
		{
			// With no touches left at all, the point is reported as released.
			if( Input.touches.Length == 0 )
				return true;

			return Input.touches[id].phase == TouchPhase.Ended;
		}
	}
	
	
	/// <summary>
	/// Averaging several draws pulls results toward the middle. For example, _degree 2 over 0 to 10
	/// makes values near 5 likelier than values near 0 or 10. A _degree of 0 divides 0 by 0 and
	/// returns NaN.
	/// </summary>
	public static float niceRanRange(float _min, float _max, int _degree)
	{
		float res = 0;
		for(int i = 0; i < _degree; i++)
		{
			res += UnityEngine.Random.Range(_min, _max);
		}
		return res/_degree;	
	}
	
	public class UtilTouch
	{
		public Touch myTouch;
		public int fingerId;
		public UtilTouch(){}
		
		/// <summary>
		/// A finger no longer present in Input.touches counts as released.
		/// </summary>
		public bool GetUp()
		{
			bool found = false;
			if( !REMOTETESTING && Application.isEditor)
				return Input.GetMouseButtonUp(0);
			
			foreach (Touch touch in Input.touches)
			{
				if( touch.fingerId == fingerId )
				{
					myTouch = touch;
					found = true;
					break;
				}
			}
			
			if( !found )
				return true;

			return myTouch.phase == TouchPhase.Ended;
		}
		
		/// <summary>
		/// If the finger is not found, this returns the position last stored in myTouch.
		/// </summary>
		public Vector2 GetPoint()
		{
			if( !REMOTETESTING && Application.isEditor)
				return Input.mousePosition; 
			
			foreach (Touch touch in Input.touches)
			{
				if( touch.fingerId == fingerId )
				{
					myTouch = touch;
					break;
				}
			}
			
			return myTouch.position;
		}
	}
}
