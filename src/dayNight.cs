using UnityEngine;

//the time of day, flipped by the brightness button
public class dayNight : MonoBehaviour
{
    public bool isDayTime = true;
}
