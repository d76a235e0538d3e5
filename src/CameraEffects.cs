/*
 * Holds references to camera effect objects and a color-correction component, and on Start caches
 * two camera components.
 */
using UnityEngine;

using System.Collections.Generic;            // Needed for Lists
using System.Linq;                           // Required for extension methods  

public class CameraEffects : MonoBehaviour {

	public GameObject rain;
	public GameObject sky1;
	public GameObject blur;
	public GameObject clouds;
	public GameObject greenSky;

	public UnityStandardAssets.ImageEffects.ColorCorrectionCurves colorCorrection;


	ScrollingCamera scrollingCamera;
	SmoothFollow smoothFollow;


	void Start () {

		// Both lookups search only this GameObject and return null if that component is absent.
		scrollingCamera = GetComponent<ScrollingCamera>();
		smoothFollow = GetComponent<SmoothFollow>();
	}
}
