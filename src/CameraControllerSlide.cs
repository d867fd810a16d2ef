/*
 * Touch version of the orbit camera. A two-finger pinch changes wantedZoom, and a two-finger drag
 * turns the camera directly. Input is read in Update so the values are settled before LateUpdate
 * eases zoom and places the camera through the base class. Lifting either finger of a two-finger
 * touch snaps the angles to the correction grid.
 */
using UnityEngine;

public class CameraControllerSlide : CameraControllerBase {
	//====================================================
	// システム変数
	//====================================================
	bool isAxis = false;
	bool isDetach = false;
	/// <summary>
	/// Dead zone in design-space units: pinches shorter than this are ignored, and longer ones only
	/// count the part beyond it.
	/// </summary>
	float zoomPlay = 20f;
	float distance = 0;
	float distanceAbs = 0;
	float diff;
	Vector3 axis = Vector3.zero;

	//====================================================
	// ユーザ変数
	//====================================================
	float coefficientZoomSpeed = 1.0f;
	float coefficientAxisSpeed = 1.0f;

	//====================================================
	// MonoBehaviour-co.
	//====================================================
	void Awake () {
		init();

		// スライドコントローラーはデフォルト値が大きすぎた
		coefficientZoomSpeed = 0.005f;
		coefficientAxisSpeed = 1.0f;
		zoomPlay = 20f;
	}

	void Update () {
		updateTransition();

		inputZoom();
		inputRotate();
	}

	void LateUpdate () {
		updateZoom();
		updateRotate();
	}


	void inputZoom () {
		if (!isEnabledInput) return;

		// Reset every frame, so frames without a moving pinch add no zoom.
		distance = 0f;
		
		if (2 <= Input.touchCount)
		{ 
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
			{
				startDistance = Vector3.Distance(MyApplication.ToDesignPosition(Input.GetTouch(0).position),
												 MyApplication.ToDesignPosition(Input.GetTouch(1).position));	//get distance at start
			}
			
			// While both fingers rest, the reference spacing follows them, so a later move is
			// measured from where they stopped.
			if ((Input.GetTouch(0).phase == TouchPhase.Stationary && Input.GetTouch(1).phase == TouchPhase.Stationary))
			{
				startDistance = Vector3.Distance(MyApplication.ToDesignPosition(Input.GetTouch(0).position),
												 MyApplication.ToDesignPosition(Input.GetTouch(1).position));	//if not moving update start distance
			}
			
			if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				distance = Vector3.Distance(MyApplication.ToDesignPosition(Input.GetTouch(0).position),
											MyApplication.ToDesignPosition(Input.GetTouch(1).position));
				// Positive when the fingers move together, which raises wantedZoom and widens the
				// view; startDistance is not updated while moving, so the offset builds up over
				// the whole gesture.
				distance = startDistance - distance;
			}	//if moving, then get distance
		}
		
		distanceAbs = Mathf.Abs(distance);
		// For example, a distance of 50 gives diff 30, which adds 30 × ZoomSpeed × 0.005 = 0.15 to
		// wantedZoom when ZoomSpeed is 1; -50 subtracts the same amount.
		diff = Mathf.Abs(distanceAbs - zoomPlay);
		diff *= Mathf.Sign(distance);
		if(zoomPlay <= distanceAbs) {
			wantedZoom += diff * ZoomSpeed * coefficientZoomSpeed;
		}
	}
	
	void inputRotate () {
		if (!isEnabledInput) return;

		if (2 <= Input.touchCount)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
			{
				isDetach = true;
			}

			if(Input.GetTouch(0).phase == TouchPhase.Moved &&
			   Input.GetTouch(1).phase == TouchPhase.Moved
			) {
				isAxis = true;
				// Uses the mouse axis deltas as the drag amount while both touches move.
				axis.x = Input.GetAxis("Mouse X");
				axis.y = Input.GetAxis("Mouse Y");
			}
			
		}
		
		if(isAxis) {
			isAxis = false;
			
			axis = MyApplication.ToDesignPosition(axis);
			
			if(isReverseControl) {
				// Changes curtAngle and then sets the wanted angles to match, so updateRotate has
				// nothing left to ease and the turn appears at once.
				curtAngle.x += axis.x * XAxisSpeed * coefficientAxisSpeed;
				curtAngle.y -= axis.y * YAxisSpeed * coefficientAxisSpeed;
			} else {
				curtAngle.x -= axis.x * XAxisSpeed * coefficientAxisSpeed;
				curtAngle.y += axis.y * YAxisSpeed * coefficientAxisSpeed;
			}
			
			// C# remainder keeps the sign of the dividend, so yaw stays within (-360, 360); pitch
			// is then clamped to YAxisMin..YAxisMax.
			curtAngle.x = curtAngle.x % 360;
			wantedRotationAngleX = curtAngle.x;
			
			curtAngle.y = Mathf.Clamp( curtAngle.y % 360, YAxisMin, YAxisMax);
			wantedRotationAngleY = curtAngle.y;
		}

		if(isDetach) {
			isDetach = false;
			
			if(IsAngleCorrection) {
				// Angles are truncated to int before snapping; the snapped targets are then
				// reached by easing in updateRotate.
				wantedRotationAngleX = doAngleCorrection((int)curtAngle.x, CorrectionAngleHorizontal);
				wantedRotationAngleY = doAngleCorrection((int)curtAngle.y, CorrectionAngleVertical);
			}
		}
	}
}
