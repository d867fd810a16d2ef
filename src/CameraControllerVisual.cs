/*
 * Button-driven version of the orbit camera. On-screen buttons step the yaw, pitch or wanted zoom,
 * and LateUpdate eases the camera and places it through the base class. Turn buttons change
 * curtAngle and the wanted angle together, so each step shows at once; zoom steps ease in through
 * updateZoom. If the first touch ends in the Update after a turn press, the angles are snapped to
 * the correction grid.
 */
using UnityEngine;

public class CameraControllerVisual : CameraControllerBase {
	//====================================================
	// システム変数
	//====================================================
	bool isButton;
	bool isDetach;

	//====================================================
	// ユーザ変数
	//====================================================
	float coefficientZoomSpeed = 0.05f;
	float coefficientXAxisSpeed = 0.4f;
	float coefficientYAxisSpeed = 0.25f;
	
	//====================================================
	// MonoBehaviour co.
	//====================================================
	void Awake() {
		init();
	}
	void Update () {
		updateTransition();

		// isButton is cleared in the first Update after a press whether or not a touch ended.
		if(isEnabledInput && isButton) {
			isButton = false;
			if (1 <= Input.touchCount) {
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					isDetach = true;
				}
			}
		}
				
		if(isDetach) {
			isDetach = false;
			
			if(IsAngleCorrection) {
				wantedRotationAngleX = doAngleCorrection((int)curtAngle.x, CorrectionAngleHorizontal);
				wantedRotationAngleY = doAngleCorrection((int)curtAngle.y, CorrectionAngleVertical);
			}
		}
	}
	
	void LateUpdate() {
		updateZoom();
		updateRotate();
	}

	//====================================================
	// Public Method
	//====================================================
	public void OnZoomIn() {
		// A step of ZoomSpeed × 0.05, which is 0.05 at ZoomSpeed 1; updateZoom clamps the result.
		wantedZoom -= ZoomSpeed * coefficientZoomSpeed;
	}
	
	public void OnZoomOut() {
		wantedZoom += ZoomSpeed * coefficientZoomSpeed;
	}
	
	public void OnTurnLeftOrbit() {
		if(isReverseControl) {
			// With XAxisSpeed 3, each press turns 1.2 degrees, and isReverseControl flips the
			// direction.
			curtAngle.x -= XAxisSpeed * coefficientXAxisSpeed;
		} else {
			curtAngle.x += XAxisSpeed * coefficientXAxisSpeed;
		}
		
		curtAngle.x = curtAngle.x % 360;
		wantedRotationAngleX = curtAngle.x;
		isButton = true;
	}

	public void OnTurnRightOrbit() {
		if(isReverseControl) {
			curtAngle.x += XAxisSpeed * coefficientXAxisSpeed;
		} else {
			curtAngle.x -= XAxisSpeed * coefficientXAxisSpeed;
		}
		
		curtAngle.x = curtAngle.x % 360;
		wantedRotationAngleX = curtAngle.x;
		isButton = true;
	}


	public void OnTurnUpOrbit() {
		if(isReverseControl) {
			curtAngle.y -= YAxisSpeed * coefficientYAxisSpeed;
		} else {
			curtAngle.y += YAxisSpeed * coefficientYAxisSpeed;
		}
		
		// With YAxisSpeed 3, each press moves pitch 0.75 degrees, clamped to YAxisMin..YAxisMax.
		curtAngle.y = Mathf.Clamp( curtAngle.y % 360, YAxisMin, YAxisMax);
		wantedRotationAngleY = curtAngle.y;
		isButton = true;
	}

	public void OnTurnDownOrbit() {
		if(isReverseControl) {
			curtAngle.y += YAxisSpeed * coefficientYAxisSpeed;
		} else {
			curtAngle.y -= YAxisSpeed * coefficientYAxisSpeed;
		}
		
		curtAngle.y = Mathf.Clamp( curtAngle.y % 360, YAxisMin, YAxisMax);
		wantedRotationAngleY = curtAngle.y;
		isButton = true;
	}
}
