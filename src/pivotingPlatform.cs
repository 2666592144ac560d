using UnityEngine;

//a platform that pivots between and minimum and maximum rotational value
//with an optional speed param modifier
 
public class pivotingPlatform : MonoBehaviour
{
    public float minRotation;
    public float maxRotation;
    public float rotationSpeed;
    CustomTimeManager time;
    float t;

    private void Awake()
    {
        time = FindObjectOfType<CustomTimeManager>();
    }

    private void Update()
    {
        // t builds up custom-scaled time, so rewind runs the swing backwards and pause freezes it.
        t += Time.deltaTime*time.TimeScale;
        // PingPong bounces 0 to 1 and back, so one full swing each way takes 1 / rotationSpeed.
        transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(minRotation, maxRotation, Mathf.PingPong(t * rotationSpeed, 1)));
    }
}
