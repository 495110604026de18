/*
 * Raises the static isEnterCollision flag while this object touches another with the same tag,
 * lowers it when any contact ends, and logs both changes.
 */
using UnityEngine.UI;
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    [HideInInspector]
    public Vector3 current_Position;
    [HideInInspector]
    public Vector3 current_scale;
    public static bool isEnterCollision = false;
    void OnCollisionStay2D(Collision2D other)
    {

        if (other.gameObject.tag == gameObject.tag)
        {
            isEnterCollision = true;
            Debug.Log (gameObject.name +" / " + isEnterCollision);
        }

    }
    void OnCollisionExit2D(Collision2D other)
    {
        // Cleared on any contact exit, even one with a differently tagged object.
        isEnterCollision = false;
        Debug.LogError(gameObject.name + " / " + isEnterCollision);
    }
}
