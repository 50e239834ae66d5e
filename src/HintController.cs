using UnityEngine;

/// <summary>
/// Moves a hint trail from where MouseTrail.DrawHint put it onto a circle around CirclePos and
/// spirals it in to the centre.
/// </summary>
public class HintController : MonoBehaviour
{
	/// <summary>
	/// The centre, where the spiral ends.
	/// </summary>
	public Vector3 CirclePos;
	public float CircleRadius;
	/// <summary>
	/// How fast the radius shrinks, in units per second.
	/// </summary>
	public float CircleTimeToCentet;
	public float ZOffset;

	/// <summary>
	/// Seconds the trail takes to reach the spiral from its start.
	/// </summary>
	private const float FlyInTime = 0.5f;
	private const float TurnsPerSecond = 1f;

	private Vector3 _startPos;
	private float _time;

	void Start()
	{
		_startPos = transform.position;
	}

	void Update()
	{
		_time += Time.deltaTime;

		float radius = Mathf.Max(0f, CircleRadius - CircleTimeToCentet * _time);
		float angle = _time * TurnsPerSecond * 2f * Mathf.PI;
		Vector3 onSpiral = CirclePos + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius;

		Vector3 pos = Vector3.Lerp(_startPos, onSpiral, Mathf.Clamp01(_time / FlyInTime));
		pos.z = ZOffset;
		transform.position = pos;
	}
}
