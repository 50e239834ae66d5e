using UnityEngine;

/// <summary>
/// Moves its trail object along a path at a fixed speed and reports the end once.
/// </summary>
public class CharacterTrailController : MonoBehaviour
{
	public delegate void CharacterTrailEventHandler(CharacterTrailController controller);
	public event CharacterTrailEventHandler OnPathComplete;

	private Vector3[] _path;
	private float _speed;
	private int _nextPoint;

	/// <summary>
	/// Starts following path at speed units per second, from the object's current position.
	/// </summary>
	public void SetPath(Vector3[] path, float speed)
	{
		_path = path;
		_speed = speed;
		_nextPoint = 0;
	}

	void Update()
	{
		if (_path == null) return;

		// Distance left over at a corner carries on along the next segment.
		float step = _speed * Time.deltaTime;
		while (_nextPoint < _path.Length) {
			float distance = Vector3.Distance(transform.position, _path[_nextPoint]);
			if (distance > step) {
				transform.position = Vector3.MoveTowards(transform.position, _path[_nextPoint], step);
				return;
			}
			transform.position = _path[_nextPoint];
			step -= distance;
			_nextPoint++;
		}

		_path = null;
		if (OnPathComplete != null)
			OnPathComplete(this);
	}
}
