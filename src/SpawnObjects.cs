/*
 * Spawns random prefabs inside a box centred on this object, one per call. It reschedules itself
 * with Invoke until count passes maxprefab. Awake publishes the component through the static
 * instance.
 */
using UnityEngine;

public class SpawnObjects : MonoBehaviour
{
    public GameObject[] obj;
    public Vector3 pos = new Vector3(-8f, -4f, 0);
    private Vector3 dir = Vector3.right;
    public Vector3 postion;
    public float size;
    public Vector3 objectsize;
    public int count;
    public int maxprefab;
    public bool check;
    public static SpawnObjects instance;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        check = true;
        Debug.Log("size of planer" + size);
        Spawn();
    }
    void Spawn()
    {
        for (int i = 0; i < 1; i++)
        {
            // The integer Random.Range excludes its upper bound, so any index in obj can be
            // picked. obj must not be empty.
            int randomIndex = Random.Range(0, obj.Length);
            GameObject prefab = obj[randomIndex];
            Vector3 s = prefab.GetComponent<Renderer>().bounds.size;
            // Each axis offset is uniform within plus or minus half of objectsize, so prefabs land
            // in an objectsize-sized box around this position.
            Vector3 spawnArea = this.gameObject.transform.position + new Vector3(Random.Range(-objectsize.x / 2, objectsize.x / 2), Random.Range(-objectsize.y / 2, objectsize.y / 2), Random.Range(-objectsize.z / 2, objectsize.z / 2));
            Instantiate(prefab, spawnArea, Quaternion.identity);
        }
        count++;
        // count rises before the check, so with count starting at 0 and maxprefab 3, Spawn runs
        // four times in all.
        if (count <= maxprefab)
        {
            Invoke("Spawn", 0.005f);
        }
        else
        {
            Debug.Log("its ok");
        }
    }


  
   
}
