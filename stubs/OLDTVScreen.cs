// Stand-in for the old-TV screen effect, a camera renderer that can't be had here: fields only,
// nothing is drawn.
using UnityEngine;

public class OLDTVScreen : MonoBehaviour
{
    public float staticVertical;
    public float noiseMagnetude;
}

public class OLDTVTube : MonoBehaviour { }
