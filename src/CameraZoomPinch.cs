/*
 * Lets the player change the camera's orthographic size during play and game over, by mouse wheel,
 * controller triggers or right stick, or a two-finger pinch. Input zooms within the hard limits
 * minZoom to maxZoom. Once input stops, a size outside elasticZoomMin to elasticZoomMax is eased
 * back to the nearest edge over snapDuration by HandleInterpolation. Any new input cancels that
 * ease, and finished pinches are reported through Flurry.
 */
using UnityEngine;

/// <summary>
/// Handles zoom.
/// </summary>
public class CameraZoomPinch : Script {

	private enum InputType
	{
		Touch = 0, Wheel = 1, Controller = 2
	};

	public float minZoom = 0.2f;
	public float maxZoom = 12.0f;

	public float elasticZoomMax = 9.0f;
	public float elasticZoomMin = 2.0f;
	public Interpolation snapInterpolation;
	public float snapDuration = .5f;

	private float previousOrthographicSize;
	private float previousDistance;
	private bool isZooming;
	
	private bool interpolating;
	private float interpolateStartTime;
	private float interpolateOrigin;
	private float interpolateTarget;

	private bool pinching;
	private float pinchInitiateTime;
	private float pinchInitiateZoom;

	private float wheelInput;
	private float controllerInput;

	public bool IsZooming {
		get { return isZooming; }
		set { isZooming = value; }
	}

	void Start () {
		pinching = false;
	}
	
	void Update () {
		switch(WorldState.CurrentState) {
		case WorldState.State.ShortPause:
		case WorldState.State.Playing:
		case WorldState.State.GameOver:
			HandleZoom();
			break;

		}

		// Runs in every state so a started snap-back finishes even after play ends.
		HandleInterpolation();
	}

	private void HandleInterpolation() {
		if(interpolating) {
			float progress = Mathf.Clamp01((Time.realtimeSinceStartup - interpolateStartTime)/ snapDuration);
			OrtographicSize.SetValue(Interpolate.Get(interpolateOrigin, interpolateTarget, progress, snapInterpolation));

			if(progress >= 1) {
				interpolating = false;
			}
		}
	}

	private void HandleZoom() {
		wheelInput=Input.GetAxis("Mouse ScrollWheel");
		controllerInput = ControllerHandler.GetRightTriggerAxis ();
		InputType inputType = InputType.Wheel;

		// Controller sources are tried in order. A positive right trigger shrinks the size; the
		// negated left trigger and negated right-stick vertical axis grow it.
		if(controllerInput == 0)
			controllerInput = -ControllerHandler.GetLeftTriggerAxis ();
		
		if (controllerInput == 0) {
			controllerInput = -ControllerHandler.Instance.RightJoyVertical;
		}

		if (Input.touchCount >= 2 || wheelInput != 0 || controllerInput != 0) {
			// Wheel wins over controller, and touch is used only when neither axis moved.
			inputType = wheelInput != 0 ? InputType.Wheel : (controllerInput != 0) ? InputType.Controller : InputType.Touch;
			// Sampled on every input frame, so wheel and controller zoom step from the current
			// size.
			previousOrthographicSize = OrtographicSize.GetValue();

			if(!pinching) {
				pinching = true;
				pinchInitiateTime = Time.realtimeSinceStartup;
				pinchInitiateZoom = OrtographicSize.GetValue();
			}

			interpolating = false; //Stop interpolating if interrupted
			
			if(!IsZooming) {
				IsZooming = true;

				if(inputType == InputType.Touch) {
					// The finger gap is recorded once, when a zoom begins, as the reference for
					// the whole pinch.
					previousDistance = 
						Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				}
			}



			Zoom(inputType); 
		}

		else {
			LogIfPinch();
			pinching = false;

			if(!interpolating) {
				if(OrtographicSize.GetValue() > elasticZoomMax) {
					if(inputType == InputType.Wheel) {
						// On this branch inputType is still Wheel, so a snap-back starts only once
						// 0.4 real seconds have passed since the gesture began, easing from the
						// current size.
						if (Time.realtimeSinceStartup - pinchInitiateTime > 0.4f) {
							SetInterpolate(elasticZoomMax);
						}
					}
					else if(inputType == InputType.Touch || controllerInput == 0) {
						SetInterpolate(elasticZoomMax);
					}
				}
				else if(OrtographicSize.GetValue() < elasticZoomMin) {
					if(inputType == InputType.Wheel) {
						if (Time.realtimeSinceStartup - pinchInitiateTime > 0.4f) {
							SetInterpolate(elasticZoomMin);
						}
					}
					else if(inputType == InputType.Touch || controllerInput == 0) {
						SetInterpolate(elasticZoomMin);
					}
				}
			}

			IsZooming = false;
		}
	}

	private bool IsPinch(float ortographicSize) {
		float timePassed = Time.realtimeSinceStartup - pinchInitiateTime;
		float sizeDiff = Mathf.Abs(ortographicSize - pinchInitiateZoom);
		// Counts as a pinch when elapsed seconds times size change reaches 0.1, for example 0.5
		// seconds with a change of 0.2.
		return timePassed * sizeDiff >= .1f;
	}

	private void LogIfPinch() {
		if(pinching && IsPinch(OrtographicSize.GetValue())) {
			if(TimeManager.IsPaused) {
				Flurry.LogPausePinchLevelEvent();
			}
			else {
				Flurry.LogLevelPinchEvent();
			}
		}
	}

	private void SetInterpolate(float target) {
		interpolateTarget = target;
		interpolateOrigin = OrtographicSize.GetValue();
		interpolateStartTime = Time.realtimeSinceStartup;
		interpolating = true;
	}

	private void Zoom(InputType inputType) {
		float pinchZoom;
		
		if(inputType == InputType.Wheel) {
			// Wheel input 0.1 at size 5 gives 4.8; controller input 1 gives the same step.
			pinchZoom = Mathf.Clamp(previousOrthographicSize - wheelInput * 2.0f, minZoom, maxZoom);
		} else if(inputType == InputType.Controller) {
			pinchZoom = Mathf.Clamp(previousOrthographicSize - controllerInput * 0.2f, minZoom, maxZoom);
		} else {
			float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			// Scales the starting size by the inverse finger-gap ratio: starting at size 6 with
			// fingers 200 pixels apart, spreading to 300 gives 4.
			pinchZoom = Mathf.Clamp(pinchInitiateZoom * (previousDistance / distance), minZoom, maxZoom);
		}

		if (!float.IsInfinity (pinchZoom) && !float.IsNaN (pinchZoom)) {
			// Touch zoom is withheld until the change is large and long enough to count as a
			// pinch, which filters out brief two-finger contact.
			if(inputType != InputType.Touch || IsPinch(pinchZoom)) {
				OrtographicSize.SetValue(pinchZoom); 
			}
		}
	}
}
