using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//a falling trash platform that falls to the bottom when at day time
public class windowGarbagePlatform : MonoBehaviour
{
    [SerializeField] private List<Transform> garbageSpawnPoints; //points that the garbage can spawn at
    [SerializeField] private List<Sprite> garbageSprites; //different sprites the garbage can be

    private GameObject instantiatedGarbage; //trash we create
    private bool spawning; //a spawn is waiting
    private dayNight timeOfDay;
    private killZone killScript; 

    //wait for random time and then make the garbage at a random spawn point with a random sprite
    IEnumerator wait()
    {
        spawning = true;
        // the delay is 1 to 3 seconds of Unity's scaled time.
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        // int Random.Range excludes the upper bound, so every index of each list can be picked; an
        // empty list has no valid index.
        instantiatedGarbage = Instantiate((GameObject)Resources.Load("garbage"), garbageSpawnPoints[Random.Range(0, garbageSpawnPoints.Count)].position, Quaternion.identity);
        instantiatedGarbage.GetComponent<SpriteRenderer>().sprite = garbageSprites[Random.Range(0, garbageSprites.Count)];
        spawning = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        //setup lists and references
        if (garbageSpawnPoints == null)
            garbageSpawnPoints = new List<Transform>();
        timeOfDay = FindObjectOfType<dayNight>();
        // this is the first killZone found in the scene.
        killScript = FindObjectOfType<killZone>();
    }

    //wait if its daytime and make sure to destroy it if it falls past -30 on the heightmap
    void dropTrash()
    {
        if (timeOfDay.isDayTime)
        {
            // the kill zone is active only during day.
            killScript.enabled = true;
            // one piece of garbage at a time: the next waits until this one is destroyed.
            if (!spawning && instantiatedGarbage == null)
                StartCoroutine(wait());

            if (instantiatedGarbage != null && instantiatedGarbage.transform.position.y <= -30)
            {
                Destroy(instantiatedGarbage);
            }
        }
        else
        {
            killScript.enabled = false;
            // leaving day cancels any pending spawns.
            StopAllCoroutines();
            spawning = false;
        }
    }

    void Update()
    {
        dropTrash();
    }
}
