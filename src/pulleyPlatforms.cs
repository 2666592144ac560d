using System.Collections.Generic;
using UnityEngine;

//a pulley system where one platform is off screen and you need to use the other platform to pull it up
public class pulleyPlatforms : MonoBehaviour
{
    public GameObject firstPlatform; //first platform
    public GameObject secondPlatform; //second platform
    public Vector3[] ropeSupportPoints; //points that the rope has to go along in order to reach the platforms
    private Vector2 originalFirst; //original position of the first platform
    private Vector2 originalSecond; //original position of the second platform

    private void Start()
    {
        //find original locations of both platforms
        originalFirst = firstPlatform.transform.position;
        originalSecond = secondPlatform.transform.position;
    }

    /// <summary>
    /// mirrors the first platform's displacement onto the second: first moves down 2 units, second
    /// moves up 2. While the first is exactly at its start, the second is not moved.
    /// </summary>
    void FixedUpdate()
    {
        //when there is a difference in the original and new location of the first platform
        //make the second platform move in the opposite direction
        if (((Vector2)firstPlatform.transform.position) != originalFirst)
            secondPlatform.transform.position = originalSecond - (((Vector2)firstPlatform.transform.position)-originalFirst);

        //set the rope points and make sure that the line renderer has the right number of points to draw to
        List<Vector3> ropePoints = new List<Vector3>();
        // rope order is first platform, support points offset from this object's position (no
        // rotation or scale applied), then the second platform.
        ropePoints.Add(firstPlatform.transform.position);
        foreach (Vector3 p in ropeSupportPoints){
            ropePoints.Add(transform.position + p);
        }
        ropePoints.Add(secondPlatform.transform.position);

        // positionCount is set to the list size first so the line draws exactly these points.
        GetComponent<LineRenderer>().positionCount = ropePoints.Count;
        GetComponent<LineRenderer>().SetPositions(ropePoints.ToArray());
            
    }

    //when resetting just reset the positions
    public void Reset()
    {
        // the editor sends Reset when the component is added; only play mode returns to start.
        if (!Application.isPlaying)
            return;
        firstPlatform.transform.position = originalFirst;
        secondPlatform.transform.position = originalSecond;
    }
}
