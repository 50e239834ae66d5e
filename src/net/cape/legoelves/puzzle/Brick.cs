using UnityEngine;

namespace net.cape.legoelves.puzzle {
	/// <summary>
	/// A puzzle piece (a child of the Puzzle with a UIWidget and a collider). It follows the
	/// pointer while held; the Board judges where it is let go.
	/// </summary>
	public class Brick : Touchable {

		/// <summary>
		/// The NGUI depth last given to a brick or the glow; each one brought to the front takes
		/// the next value.
		/// </summary>
		public static int BrickDepth;

		public delegate void BrickEvent();
		public event BrickEvent OnBrickAutoPlaced;

		public bool IsPlaced { get; set; }

		/// <summary>
		/// The brick's place, relative to the Board's localPosition, in the Puzzle's local space.
		/// </summary>
		[SerializeField] private Vector3 _solutionPosition;

		private UIWidget _widget;

		void Awake()
		{
			_widget = GetComponent<UIWidget>();
			// Keeps the shared counter above the depths the bricks start with.
			BrickDepth = Mathf.Max(BrickDepth, _widget.depth);
		}

		void Update()
		{
			// Only while held; TouchManager refreshes ScreenPos every frame.
			if (TouchData != null)
				transform.position = TouchData.ScreenPos;
		}

		public override void OnPressed(TouchData td)
		{
			// Disabled once the puzzle is complete.
			if (!enabled) return;
			base.OnPressed(td);
		}

		public override void OnReleased(TouchData td)
		{
			if (!enabled) return;
			base.OnReleased(td);
		}

		/// <summary>
		/// The brick's place in the Puzzle's local space for a board at (boardX, boardY); z stays.
		/// </summary>
		public Vector3 SolutionPosition(float boardX, float boardY)
		{
			return new Vector3(boardX + _solutionPosition.x, boardY + _solutionPosition.y, transform.localPosition.z);
		}

		/// <summary>
		/// Hides the brick and fades it in after delay seconds.
		/// </summary>
		public void AnimOn(float delay)
		{
			_widget.alpha = 0f;
			TweenAlpha tween = TweenAlpha.Begin<TweenAlpha>(gameObject, 0.5f);
			tween.from = 0f;
			tween.to = 1f;
			tween.delay = delay;
		}

		/// <summary>
		/// After delay, moves the brick to its place over duration, then marks it placed and raises
		/// OnBrickAutoPlaced.
		/// </summary>
		public void MoveToSolutionPosition(float boardX, float boardY, float duration, float delay)
		{
			TweenPosition tween = TweenPosition.Begin<TweenPosition>(gameObject, duration);
			tween.from = transform.localPosition;
			tween.to = SolutionPosition(boardX, boardY);
			tween.delay = delay;
			EventDelegate.Set(tween.onFinished, HandleAutoPlaced);
		}

		private void HandleAutoPlaced()
		{
			IsPlaced = true;
			if (OnBrickAutoPlaced != null)
				OnBrickAutoPlaced();
		}
	}
}
