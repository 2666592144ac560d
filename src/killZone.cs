using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// reloading the active scene by build index restarts the whole level, so every object in it
/// returns to its scene-authored state.
/// </summary>
public class killZone : MonoBehaviour
{
    GameReset resetter;
    bool day;
    Collider2D killCollider;
    Component killCom, killComRigidBody;

    // Start is called before the first frame update
    void Start()
    {
        //find objects needed
        day = FindObjectOfType<dayNight>().isDayTime;
        resetter = FindObjectOfType<GameReset>();
       
       

        //component shenanigans
        killCom = gameObject.AddComponent(typeof(BoxCollider2D));
    }

    //reset the scene if the player hits the killzone
    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // this runs on every physics step the player stays inside the trigger.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
