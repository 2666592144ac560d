using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//use gravity from dropped entities to make the platform descend
public class gravityPlatform : MonoBehaviour
{
    private Rigidbody2D onMe; //rigidbody on the platform
    private Vector2 originalPosition; //original position of the platform
    public float returnSpeed; //speed at which it returns
    public float returnDelay; //delay before it returns
    public AudioClip movementSound;
    CustomTimeManager time;

    public float maxDistance = 10f; //max distance that the platform can descend
    public float GravitySpeed = 1f; //speed at which the platform descends

    //should it return when the dropped entity is still on the platform?
    private bool canReturn = true;

    private void Awake()
    {

        time = FindObjectOfType<CustomTimeManager>();

        //get original location of the platform
        originalPosition = transform.position;
}

    // when the rigidbody object is still on the platform descend
    void FixedUpdate()
    {
        if (onMe != null)
        {
            // the range is checked before moving, so the last step can carry the platform slightly
            // past maxDistance.
            if ((((Vector2)this.transform.position) - originalPosition).magnitude <= maxDistance)
            {
                // heavier bodies sink faster: mass 2, TimeScale 1, fixedDeltaTime 0.02 and
                // GravitySpeed 1 give 0.04 units per step. A negative TimeScale raises the
                // platform instead, and 0 holds it still.
                this.transform.position -= new Vector3(0, onMe.mass) * time.TimeScale * Time.fixedDeltaTime * GravitySpeed;
                if (movementSound != null && !Camera.main.GetComponent<AudioSource>().isPlaying)
                {
                    Camera.main.GetComponent<AudioSource>().clip = movementSound;
                    Camera.main.GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    //check to see if the player's hit the platform
    void OnCollisionEnter2D(Collision2D collision)
    {
        //check the collison normal to see if it's hitting the top edge
        if (Mathf.Abs(Mathf.Atan2(collision.contacts[0].normal.x, collision.contacts[0].normal.y)) >= 1.5707964f)
        {
            // Atan2(x, y) measures the contact normal's angle from straight up; only angles of at
            // least pi/2 to either side take the body as the load.
            onMe = collision.collider.GetComponent<Rigidbody2D>();
            // cancels any pending return so the platform stays put under the new load.
            StopAllCoroutines();
        }
    }

    //return to original position on collision exit
    void OnCollisionExit2D(Collision2D collision)
    {
        // only the load leaving clears it and starts the return.
        if (collision.collider.GetComponent<Rigidbody2D>() != onMe)
            return;
        onMe = null;
        StartCoroutine(ReturnToOriginalPosition());
    }

    //return to the original position smoothly over a certain amount of time
    public IEnumerator ReturnToOriginalPosition()
    {
        // i is the lerp fraction: returnSpeed 0.5 at TimeScale 1 returns in about 2 seconds.
        // Vector3.Lerp clamps it, so while i is negative the platform holds at startPosition.
        float i = 0; //scale starting at 0
        Vector2 startPosition = transform.position; //starting position is current position of moveablePlatform

        //wait to return for the time not affected by the changing time scales
        yield return new WaitForSeconds(returnDelay);
        canReturn = true;

        //interpolate between start and end at time.TimeScale*returnSpeed and make sure that you aren't still standing on the platform
        do
        {
            i += Time.deltaTime * time.TimeScale * returnSpeed;
            transform.position = Vector3.Lerp(startPosition, originalPosition, i);
            // stops on reaching the original position or as soon as a new load lands.
            yield return null;
        } while ((Vector2)transform.position != originalPosition && onMe == null);
    }

    //resets the platform to its original position
    public void Reset()
    {
        // the editor sends Reset when the component is added; only play mode returns to start.
        if (!Application.isPlaying)
            return;
        transform.position = originalPosition;
        canReturn = true;
        onMe = null;
    }
}
