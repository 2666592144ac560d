using UnityEngine;

//controls an antenna that mimics vision
public class AntennaController : MonoBehaviour
{
    //reference to antennas
    public GameObject AntennaOne;
    public GameObject AntennaTwo;

    public float targetAngle; //target angle to get to
    public float currentAngle; //current angle
    public float sensitivity; //sensitivity while adjusting
    public float minAngle, maxAngle; //bounds to look for random angles within

    cameraFX_Controller fxController;

    private void Awake()
    {
        //make a random angle to start
        newRandomAngle();
        fxController = FindObjectOfType<cameraFX_Controller>();
    }

    //update the antennas and find angle between the upper vectors
    //determine absolute difference and apply noise based on the how close its too the target angle
    private void Update()
    {
        // Vector3.Angle is unsigned, 0 to 180 degrees, so tilting either way off the target reads
        // the same.
        currentAngle = Vector3.Angle(AntennaOne.transform.up, AntennaTwo.transform.up);
        // noise is the error over sensitivity, clamped 0 to 1: target 40, current 30, sensitivity
        // 20 gives 0.5.
        fxController.SetNoiseIntensity(Mathf.Clamp01(Mathf.Abs(targetAngle - currentAngle) / sensitivity));
    }

    //custom function for making a new random angle
    public void newRandomAngle()
    {
        targetAngle = Random.Range(minAngle, maxAngle);
    }
}
