/*
 * Ties the object's BoxCollider2D to the object's own active state; if there is no BoxCollider2D,
 * the resulting exception is caught and nothing happens.
 */
using UnityEngine;
using System;

public class ColliderEnable : MonoBehaviour
{

    void OnEnable()
    {
        try
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        catch (Exception)
        {

        }
    }

    void OnDisable()
    {
        try
        {

            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        catch (Exception)
        {
        }

    }
}
