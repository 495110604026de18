// Stand-in for the third-party tween TweenPosition, which no registry serves: it moves its object
// from `from` to `to` over `duration` seconds while it is enabled.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    float factor;

    void Update()
    {
        factor = System.Math.Min(1f, factor + Time.deltaTime / duration);
        transform.position = from + (to - from) * factor;
    }

    /// <summary>Puts the object back at the start of the tween.</summary>
    public void ResetToBeginning()
    {
        factor = 0;
        transform.position = from;
    }
}
