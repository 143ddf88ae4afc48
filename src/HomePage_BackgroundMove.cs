using UnityEngine;

public class HomePage_BackgroundMove : MonoBehaviour
{
    //背景
    public GameObject G_Background;
    int index;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Counts every trigger entry, but only the named object spawns a copy, placed at index *
        // 206.
        index++;
        print(index);
        if (other.name == "轮_R")
        {
            GameObject t = Instantiate(G_Background) as GameObject;
            t.transform.position = new Vector3(index * 206, 0, 0);
        }
    }
}
