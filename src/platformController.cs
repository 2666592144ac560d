using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//a simple platform script that allows it to move between two locations using lerping
public class platformController : MonoBehaviour
{

    CustomTimeManager cst;
    public Vector3 endPos; //location to move to
    public float timeToMove; //time to lerp between the two locations
    [SerializeField] private float glitchTimer; //appear and disappear
    [SerializeField] private bool isMoving; //is the platform currently moving

    [SerializeField] private bool isGlitchPlatform; //glitch platforms glitch out

    IEnumerator waitForGlitch()
    {
        yield return new WaitForSeconds(glitchTimer);
        glitchEffect();
    }

    IEnumerator Start()
    {
        cst = FindObjectOfType<CustomTimeManager>();
        Vector2 startPos = transform.position; //starting position

        //infinite lerp between start and end given timer to move
        while (true)
        {
            // each leg waits until its move finishes, so the platform alternates start to end and
            // back forever.
            yield return StartCoroutine(movePlatform(startPos, endPos, timeToMove));
            yield return StartCoroutine(movePlatform(endPos, startPos, timeToMove));
        }

    }
    void glitchEffect()
    {
        glitchTimer = 0;
        gameObject.GetComponent<Collider2D>().enabled = false;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    //the lerp function
    IEnumerator movePlatform(Vector2 start, Vector2 end, float time)
    {
        float i = 0;
        // rate is the fraction covered per second: timeToMove 2 gives 0.5 per second.
        float rate = 1 / time;

        while (i < 1)
        {
            // TimeScale scales the step: at scale 2 the leg takes half as long, at 0 the platform
            // holds, and below 0 it moves back toward start, where Lerp clamps it.
            i += Time.deltaTime * rate * cst.TimeScale;
            transform.position = Vector3.Lerp(start, end, i);
            yield return null;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && isGlitchPlatform)
        {
            // each player entry starts its own timer.
            StartCoroutine(waitForGlitch());
        }
    }
}
