using UnityEngine;

//a bush the player can hide in
public class Bush : MonoBehaviour
{
    public bool hidingHere;
}
