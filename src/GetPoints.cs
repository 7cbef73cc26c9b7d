/*
 * Stores its most recently awoken instance in a static field.
 */
using UnityEngine;

public class GetPoints : MonoBehaviour
{
    public GameObject tri;
    public static GetPoints instance;
    void Awake()
    {
        instance = this;
    }
}
