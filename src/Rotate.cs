using UnityEngine;

public class Rotate : MonoBehaviour
{
    void Update()
    {
        // A full turn takes 120 seconds whatever the frame rate.
        transform.Rotate(0f, 0f, 3 * Time.deltaTime); //rotates 3 degrees per second around z axis
    }
}
