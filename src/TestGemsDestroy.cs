/*
 * Chips gems off an ore while a tool stays in contact, then plays break particles. OnTriggerStay2D
 * times the contact and asks SelectGemsCollider which gem group is in reach. It then hides that
 * group's first visible gem and sets the flag Update reads. Update plays the rock sound and starts
 * stopped child particle systems at that gem's position. G_Gems and T_GemsDestroyPos carry the
 * chosen group and gem from the trigger step to Update.
 */
using UnityEngine;

public class TestGemsDestroy : MonoBehaviour {
    private float F_Temptime;
    private float F_DestroyTime = 0.08f;

    private bool B_IsInitParticle;

    private Transform T_GemsDestroyPos;

    private GameObject G_Car;
    private GameObject G_Gems;

    public GameObject G_GemsPar;
    public GameObject G_GemsOre;

    public Animator Glod_animator;

	void Start () {
        G_Car = GameObject.Find("Car");
	}

    void Update()
    {
        if (B_IsInitParticle)
        {
            if (!App.MgrAudio.IsPlaying("rocks_hit"))
            {
                App.MgrAudio.Play("rocks_hit", false, 1, 1);
            }

            // One stopped child is started per frame and the method returns. The flag clears only
            // on a frame where every child is already playing. With three idle children, that
            // means three frames of starts and a fourth frame that clears the flag.
            for (int i = 0; i < G_GemsPar.transform.childCount; i++)
            {
                if (G_GemsPar.transform.GetChild(i).GetComponent<ParticleSystem>().isStopped)
                {
                    G_GemsPar.transform.position = T_GemsDestroyPos.position;
                    G_GemsPar.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
                    return;
                }
            }

            B_IsInitParticle = false;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if(other.transform.tag == "Tools" && DiggerMove.isTriggerAni)
        {
            // Inside a physics callback, Time.deltaTime returns the fixed step. With a 0.02 second
            // step, about four contact steps add up before a gem goes, and the removing step
            // itself adds no time.
            if (F_Temptime >= F_DestroyTime)
            {
                SelectGemsCollider();

                for (int i = 0; i < G_Gems.transform.childCount; i++)
                {
                    if (G_Gems.transform.GetChild(i).gameObject.activeSelf)
                    {
                        T_GemsDestroyPos = G_Gems.transform.GetChild(i).transform;

                        G_Gems.transform.GetChild(i).gameObject.SetActive(false);
                        G_GemsOre.GetComponent<GemsOreEvent>().colliderCount--;
                        B_IsInitParticle = true;
                        F_Temptime = 0f;

                        // Once the group's last child is hidden, the group's collider is turned
                        // off. For group 0, that collider is what SelectGemsCollider checks before
                        // falling through to group 1 or 2.
                        if (!G_Gems.transform.GetChild(G_Gems.transform.childCount - 1).gameObject.activeSelf)
                        {
                            G_Gems.transform.GetComponent<PolygonCollider2D>().enabled = false;
                        }

                        break;
                    }
                }

            }
            else
            {

                F_Temptime += Time.deltaTime;

            }

            
        }
    }

    void SelectGemsCollider()
    {
        // Group 0 is used while its collider is enabled. After that, collider 02 maps to group 1
        // and collider 03 to group 2. A name matching none of the cases leaves G_Gems as it was.
        switch (G_Car.GetComponent<DiggerMove>().S_GemsCollider.name)
        {
            case "GemsCollider01":
                G_Gems = G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[0];
                break;

            case "GemsCollider02":
                if (G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[0].GetComponent<PolygonCollider2D>().enabled)
                {
                    G_Gems = G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[0];
                }
                else
                {
                    G_Gems = G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[1];
                }
                break;

            case "GemsCollider03":
                if (G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[0].GetComponent<PolygonCollider2D>().enabled)
                {
                    G_Gems = G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[0];
                }
                else
                {
                    G_Gems = G_GemsOre.GetComponent<GemsOreEvent>().G_GemsColliderArray[2];
                }
                break;

        }
    }
}
