/*
 * Moves a TV view between states 0 to 2, starting from 1, when it is bumped from either side. Each
 * step changes the TV sprite, the button group's position, the player's position, the main
 * camera's viewport and the virtual camera's follow offset. Every bump shakes the camera and
 * vibrates the controller, even when the view is already at its end state.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class Bump : MonoBehaviour
{
	public Image tvImage;
	public RectTransform ButtonsGroup;

	public Sprite[] tvImages;
	[SerializeField]
	public float[] cameraPositions;
	public Vector2 bumpOffset;
	public NoiseSettings bumpNoise;
	public CinemachineVirtualCamera gameplayCamera;

	public int currentState = 1;
	public float ShakeTime = 0.3f;

	void Awake()
	{
		gameplayCamera = GameObject.Find("InGameCam").GetComponent<CinemachineVirtualCamera>();
	}

	public void BumpOnLeft()
	{
		// At state 2 nothing moves, but the shake below still runs.
		if(currentState!=2)
		{
			currentState++;
			tvImage.sprite = tvImages[currentState];
			ButtonsGroup.anchoredPosition += bumpOffset;
			FindObjectOfType<PlayerMovement>().BumpCharacter(false);
			setCamera();
		}
		
		StartCoroutine(ShakeScreen());
	}

	public void BumpOnRight()
	{
		if(currentState!=0)
		{
			currentState--;
			tvImage.sprite = tvImages[currentState];
			ButtonsGroup.anchoredPosition -= bumpOffset;
			FindObjectOfType<PlayerMovement>().BumpCharacter(true);
			setCamera();
		}
		
		StartCoroutine(ShakeScreen());
	}

	private void setCamera()
	{
		// Only the viewport x changes, read from cameraPositions by state, so that array needs at
		// least three entries.
		Camera.main.rect = new Rect(cameraPositions[currentState],Camera.main.rect.y,Camera.main.rect.width,Camera.main.rect.height);
		// State 1 centres the offset at x 0, while states 0 and 2 give -3 and 3.
		gameplayCamera.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3((currentState-1)*3,0,-10);
	}

	public IEnumerator ShakeScreen()
	{
		gameplayCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = bumpNoise;
		gameplayCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = 3;
		gameplayCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_FrequencyGain = 2;

		// Rumbles motor 0 of player 0 at level 0.2 for as long as the camera shakes.
		Rewired.ReInput.players.GetPlayer(0).SetVibration(0, 0.2f, ShakeTime);

		yield return new WaitForSeconds(ShakeTime);
		// Clearing the profile ends the shake, and the gains stay at 3 and 2.
		gameplayCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = null;
		FindObjectOfType<AntennaController>().newRandomAngle();
	}
}
