/*
 * Turns touch or mouse input into one signed delta per frame and raises OnPinch with it. Two
 * touches give the change in the distance between them. One touch, or a held left mouse button,
 * gives the change in vertical position. The first frame of either gives zero, and SetEnabled
 * clears the stored previous values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.cape.legoelves.view.hiddenobject {
	public class PinchController : MonoBehaviour {

		//
        // Fields
        //
		private float lastDistance;
		private float pinchDistance;
		private float deltaDistance;

		private Vector2 lastPosition;

		private bool enabled;


		//
        // Delegates and events
        //
		public delegate void PinchEventHandler(float delta);

		public event PinchEventHandler OnPinch;
		public event PinchEventHandler OnEndPinch;


		//
        // Methods
        //
		private void Awake() {
			lastDistance = 0f;
			pinchDistance = 0f;
			deltaDistance = 0f;

			lastPosition = new Vector2(0f, 0f);
			enabled = true;
		}

		private void Update() {
			if (enabled) {
				CheckTouchInput ();
			}
		}

		public void SetEnabled(bool _enabled) {
			lastDistance = 0f;
			lastPosition = new Vector2(0f, 0f);

			enabled = _enabled;
		}

		private void CheckTouchInput() {
			List<Vector2> positions = new List<Vector2>();

			if(Input.touchCount == 2) {
				positions.Add(Input.GetTouch(0).position);
				positions.Add(Input.GetTouch(1).position);
			} 
			else if(Input.touchCount == 1) {
				positions.Add(Input.GetTouch(0).position);
			} 
			else if(Input.GetMouseButton(0)) {
				positions.Add(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}

			// For example, fingers 100 pixels apart and then 110 apart give +10. Clearing
			// lastPosition makes a later switch to one finger start fresh.
			if(positions.Count == 2) {
				pinchDistance = Vector2.Distance(positions[0], positions[1]);

				if (lastDistance > 0f) {
					deltaDistance = pinchDistance - lastDistance;
				} else {
					deltaDistance = 0f;
				}

				lastDistance = pinchDistance;
				lastPosition = new Vector2(0f, 0f);
			} 
			else if(positions.Count == 1) {
				// A point exactly at (0,0) counts as no previous point. For example, y 200 and
				// then y 230 gives +30.
				if (lastPosition.sqrMagnitude > 0f) {
					deltaDistance = positions[0].y - lastPosition.y;
				} else {
					deltaDistance = 0f;
				}

				lastPosition = positions[0];
				lastDistance = 0f;
			}
			else {
				// When input stops, OnPinch fires once more with the last delta and then
				// everything resets. The delta is now zero, so the check below does not fire a
				// second time.
				if (lastDistance > 0f || lastPosition.sqrMagnitude > 0f) {
					if (OnPinch != null) {
						OnPinch(deltaDistance);
					}

					pinchDistance = 0f;
					lastDistance = 0f;
					lastPosition = new Vector2(0f, 0f);
					deltaDistance = 0f;
				}
			}

			if (Mathf.Abs(deltaDistance) > 0f && OnPinch != null) {
				OnPinch(deltaDistance);
			}
		}
	}
}
