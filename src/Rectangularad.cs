/*
 * Component whose enable and disable hooks have empty bodies.
 */
using UnityEngine;

public class Rectangularad : MonoBehaviour
{
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
