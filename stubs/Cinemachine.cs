// Stand-in for Cinemachine, Unity's camera plug-in, which can't be had here: fields only, nothing
// moves or shakes a camera.
using UnityEngine;

namespace Cinemachine
{
    public class NoiseSettings : Object { }

    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset;
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public NoiseSettings m_NoiseProfile;
        public float m_AmplitudeGain, m_FrequencyGain;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        // the stage components sit on the same object
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponent<T>(); }
    }
}
