using UnityEngine;

//found by the kill zone
public class GameReset : MonoBehaviour
{
}
