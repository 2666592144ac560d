/*
 * Turns a value into channel 1, 2 or 3, shows that number and activates the channel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Cinemachine;
public class ChangeChannel : MonoBehaviour
{
	public TextMeshProUGUI counter;
	public void SetChannel(float num)
	{
		// For example, 0.5 gives 3, and both 0 and 1 give 1.
		int value = Mathf.RoundToInt(num*3)%3+1;
		counter.text = value.ToString();
		FindObjectOfType<ChannelSwapper>().SetActiveChannel(value);
	}
}
