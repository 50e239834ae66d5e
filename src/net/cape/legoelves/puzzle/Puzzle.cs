/*
 * Drives one puzzle view: it hides grid, glow and logo at Awake, relays the board's brick-set and
 * brick-picked-up events, and collects the child Brick components. StartPuzzle starts the board,
 * fades the grid in and animates each brick in. AutoSolve moves every brick to its solution, and
 * completion, from the board or from the last auto-placed brick, disables the bricks and raises
 * OnPuzzleComplete. ShowGlow and ShowLogo play the finish animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace net.cape.legoelves.puzzle {
	public class Puzzle : MonoBehaviour {
		
		public PuzzleEvent OnPuzzleComplete;
		public PuzzleEvent OnBrickSet;
		public PuzzleEvent OnBrickPickedUp;

		[SerializeField] Board _board;
		[SerializeField] UITexture _grid;
		[SerializeField] UITexture _glow;
		[SerializeField] UITexture _logo;
		
		private List<Brick> _bricks = new List<Brick>();
		
		public void Awake()
		{
			_grid.alpha = 0f;
			_glow.alpha = 0f;
			_glow.gameObject.SetActive(false);
			_logo.alpha = 0f;
			_logo.gameObject.SetActive(true);
			
			_board.OnBoardComplete += HandleOnBoardComplete;
			// The lambdas read OnBrickSet when the board fires, so listeners attached to this
			// Puzzle after Awake are still reached; the null check covers none attached.
			_board.OnBrickSet += () => {
				if (OnBrickSet != null)
					OnBrickSet();
			};
			_board.OnBrickPickedUp += () => {
				if (OnBrickPickedUp != null)
					OnBrickPickedUp();
			};

			// Collected once, so bricks added later are not animated, auto-solved or disabled.
			Brick[] bricks = GetComponentsInChildren<Brick>();
			foreach(Brick brick in bricks)
				_bricks.Add(brick);
		}
		
		public void StartPuzzle(Config.Levels level)
		{
			_board.StartBoard(level);
			StartCoroutine( DoAnimOn(_grid.gameObject, 0.2f) );
			
			foreach(Brick brick in _bricks)
				brick.AnimOn(Random.Range(0.7f, 1.3f));
		}
		
		public void TearDown()
		{
			_glow.mainTexture = null;
			_grid.mainTexture = null;
			_logo.mainTexture = null;
		}

		/// <summary>
		/// Waits delay seconds, then fades go from alpha 0 to 1 over 0.5 s.
		/// </summary>
		IEnumerator DoAnimOn(GameObject go, float delay)
		{
			yield return new WaitForSeconds(delay);
			TweenAlpha tweenAlpha = TweenAlpha.Begin<TweenAlpha>(go, 0.5f);
			tweenAlpha.from = 0;
			tweenAlpha.to = 1.0f;
		}
		
		public void AutoSolve()
		{
			float i = 0, totalDuration = 0.4f;
			
			// Placed bricks sort first, since descending order puts true before false.
			var sortedBricks = _bricks.OrderByDescending(b => b.IsPlaced);
			foreach(Brick brick in sortedBricks) {
				_board.BrickPickedUp(brick);
				
				// Bricks go in groups of three: 0.1 s apart within a group, one full move duration
				// between groups. For i = 4: (4 % 3) * 0.1 + floor(4 / 3) * 0.4 = 0.1 + 0.4 = 0.5
				// s.
				float delay = (i%3) * 0.1f + Mathf.Floor(i / 3) * totalDuration;
				brick.OnBrickAutoPlaced += HandleOnAutoPlaced;
				brick.MoveToSolutionPosition(this._board.transform.localPosition.x, this._board.transform.localPosition.y, totalDuration, delay);
				i++;
			}
		}
		
		/// <summary>
		/// Completes only when every brick reports IsPlaced; earlier placements return without
		/// action.
		/// </summary>
		void HandleOnAutoPlaced()
		{
			foreach(Brick brick in _bricks) {
				if(brick.IsPlaced == false) return;
			}
			
			HandleOnBoardComplete();
		}
		
		public void ShowGlow()
		{
			// Takes the next value of the shared static brick depth, so the glow draws above the
			// bricks.
			_glow.depth = ++Brick.BrickDepth;
			_glow.gameObject.SetActive(true);
			TweenAlpha tweenAlpha = TweenAlpha.Begin<TweenAlpha>(_glow.gameObject, 0.75f);
			tweenAlpha.from = 0;
			tweenAlpha.method = UITweener.Method.EaseOut;
			TweenScale tweenScale = TweenScale.Begin<TweenScale>(_glow.gameObject, 0.5f);
			tweenScale.from = new Vector3(0.5f, 0.5f, 1);
			tweenScale.to = Vector3.one;
			tweenScale.method = UITweener.Method.EaseOut;
		}
		
		public void ShowLogo()
		{
			// One above the glow, so ShowLogo must follow ShowGlow to sit on top of it.
			_logo.depth = _glow.depth + 1;
			_logo.gameObject.SetActive(true);
			TweenScale tweenScale = TweenScale.Begin<TweenScale>(_logo.gameObject, 0.15f);
			tweenScale.from = new Vector3(1.1f, 1.1f, 1);
			tweenScale.to = Vector3.one;
			tweenScale.method = UITweener.Method.EaseOut;
			TweenAlpha tweenAlpha = TweenAlpha.Begin<TweenAlpha>(_logo.gameObject, 0.3f);
			tweenAlpha.from = 0;
			tweenAlpha.to = 1;
			tweenAlpha.method = UITweener.Method.EaseOut;
		}
		
		public void HideLogo()
		{
			TweenAlpha tweenAlpha = TweenAlpha.Begin<TweenAlpha>(_logo.gameObject, 0.15f);
			tweenAlpha.from = 1;
			tweenAlpha.to = 0;
			tweenAlpha.method = UITweener.Method.EaseIn;
		}
		
		public void HandleOnBoardComplete()
		{
			// Disables each Brick component before listeners run.
			foreach(Brick brick in _bricks)
				brick.enabled = false;
			
			if (OnPuzzleComplete != null)
				OnPuzzleComplete();
		}
		
		public delegate void PuzzleEvent();
	}
}
