/*
 * Switches between day and night from a UI button: each toggle swaps the image's sprite with the
 * button's pressed sprite, inverts dayNight's flag and asks ChannelSwapper for music matching it.
 */
using UnityEngine.UI;
using UnityEngine;

public class BrightnessController : MonoBehaviour
{

	dayNight dn;
	ChannelSwapper cs;
	Image img;
	Button btn;
	public bool currentState;
	private void Awake()
	{
		dn = FindObjectOfType<dayNight>();
		cs = FindObjectOfType<ChannelSwapper>();
		img = GetComponent<Image>();
		btn = GetComponent<Button>();
	}

	public void Toggle()
	{
		currentState = !currentState;

		SpriteState str = btn.spriteState;
		Sprite temp = img.sprite;

		img.sprite = str.pressedSprite;
		str.pressedSprite = temp;
		btn.spriteState = str;
		dn.isDayTime = !dn.isDayTime;
		cs.playMusic(dn.isDayTime);

	}

}
