using UnityEngine;

//this script activates the level the player is about to step into
public class LevelTrigger : MonoBehaviour
{
    [SerializeField]
    private int levelToActivate; //level to set active
    [SerializeField] 
    private bool activate = true; //should it be activated or deactivated?

    //if player is touching it activate the given level and destroy this trigger
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<ChannelSwapper>().SetLevelActive(levelToActivate, activate);
            // destroying the trigger after the first touch keeps the level call from repeating on
            // each physics step the player stays inside.
            Destroy(gameObject);
        }
    }
}
