// Stand-ins for the engine's standard-asset scripts that the game reaches: only the members it sets;
// no movement and no image effect.
using UnityEngine;

public class ThirdPersonController : MonoBehaviour
{
}

public class Vignetting : MonoBehaviour
{
}

public class BlurEffect : MonoBehaviour
{
}

public class SmoothFollow : MonoBehaviour
{
    public float distance;
    public float height;
}
