/*
 * Scrolls the static on the scene's OLDTVScreen effect every frame and sets its noise strength
 * from a value that other code can change.
 */
using UnityEngine;

public class cameraFX_Controller : MonoBehaviour {

	private OLDTVScreen tvScreen;
	private OLDTVTube tvTube;

	[SerializeField]
	private float noiseRate;
	[SerializeField]
	private float scanRate;

	private float noiseIntensity;

	void Start () {
		tvScreen = Object.FindObjectOfType<OLDTVScreen> ();
		tvTube = Object.FindObjectOfType<OLDTVTube> ();
		noiseIntensity = 0.14f;
	}

	void Update () {
		// With noiseRate 0.5, the value climbs from 0 to 1 in two seconds and then wraps to 0.
		tvScreen.staticVertical += Time.deltaTime * noiseRate;
		if (tvScreen.staticVertical >= 1)
			tvScreen.staticVertical = 0;
		tvScreen.noiseMagnetude = noiseIntensity + 0.14f;
	}

	public void SetNoiseIntensity(float amt)
	{
		noiseIntensity = amt;
	}
}
