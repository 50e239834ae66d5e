using UnityEngine;
using System.Collections.Generic;

namespace net.cape.legoelves.puzzle {
	/// <summary>
	/// The area the bricks are dropped on. The bricks are the Brick components under this board's
	/// parent (the Puzzle); a brick let go within _snapDistance of its place snaps there.
	/// </summary>
	public class Board : MonoBehaviour {

		public event BoardEvent OnBoardComplete;
		public event BoardEvent OnBrickSet;
		public event BoardEvent OnBrickPickedUp;

		/// <summary>
		/// How close, in the Puzzle's local units, a released brick must be to its place to snap.
		/// </summary>
		[SerializeField] private float _snapDistance = 40f;

		private List<Brick> _bricks = new List<Brick>();

		/// <summary>
		/// Listens to the presses and releases of every brick of the puzzle.
		/// </summary>
		public void StartBoard(Config.Levels level)
		{
			foreach(Brick brick in transform.parent.GetComponentsInChildren<Brick>()) {
				_bricks.Add(brick);
				brick.OnTouchDown += t => BrickPickedUp((Brick)t);
				brick.OnTouchUp += t => BrickReleased((Brick)t);
			}
		}

		public void BrickPickedUp(Brick brick)
		{
			brick.IsPlaced = false;
			// Draws the brick above every brick picked up before it.
			brick.GetComponent<UIWidget>().depth = ++Brick.BrickDepth;

			if (OnBrickPickedUp != null)
				OnBrickPickedUp();
		}

		private void BrickReleased(Brick brick)
		{
			Vector3 place = brick.SolutionPosition(transform.localPosition.x, transform.localPosition.y);
			Vector3 offset = brick.transform.localPosition - place;
			offset.z = 0;
			if (offset.magnitude > _snapDistance) return;

			brick.transform.localPosition = place;
			brick.IsPlaced = true;
			if (OnBrickSet != null)
				OnBrickSet();

			foreach(Brick b in _bricks) {
				if (!b.IsPlaced) return;
			}
			if (OnBoardComplete != null)
				OnBoardComplete();
		}

		public delegate void BoardEvent();
	}
}
