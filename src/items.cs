/*
 * When a collider tagged football enters this trigger, makes its Rigidbody, and the one
 * GetComponentInChildren finds, non-kinematic so that physics moves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class items : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Compares the tag string directly, so the tag must match exactly, case included.
        if(collision.gameObject.tag=="football")
        {
            collision.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            collision.gameObject.GetComponentInChildren<Rigidbody>().isKinematic = false;
            return;
        }
        
        if (collision.gameObject.tag == "football" && gameObject.GetComponent<Rigidbody>().isKinematic == false)
        {
            collision.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            
            
        }
    }

    /// <summary>
    /// After one second, hides the tri object held by GetPoints.instance.
    /// </summary>
    IEnumerator off()
    {
        yield return new WaitForSeconds(1f);
        GetPoints.instance.tri.SetActive(false);
    }
}
