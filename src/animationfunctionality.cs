/*
 * Sets the Animator bool abc after one second and abc2 five seconds later. Update then enables
 * spawnpoint and spawnpoint1 once each bool reads true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class animationfunctionality : MonoBehaviour
{
    public Animator anim;
    public GameObject spawnpoint;
    public GameObject spawnpoint1;
    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(wait());
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        anim.SetBool("abc", true);
        StartCoroutine(wait2());
    }
    IEnumerator wait2()
    {
        yield return new WaitForSeconds(5f);
         anim.SetBool("abc2",true);
    }
    void Update()
    {
       
        // Polled every frame. Nothing here sets the bools back to false, so the points stay active
        // once shown.
        if (anim.GetBool("abc"))
        {
            spawnpoint.SetActive(true);
        }
        if (anim.GetBool("abc2"))
        {
            spawnpoint1.SetActive(true);
        }
    }


}
