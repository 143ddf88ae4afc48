/*
 * In Awake, fills this spot with either a prop or a gem at random. The list in the shared
 * SaveRandomInitGem makes each prop index appear at most once across all spots that use it.
 */
using UnityEngine;

public class InitGem : MonoBehaviour {
    public GameObject G_Gem;
    public Animator Glod_Animator;
    public GameObject[] G_Props;
    public SaveRandomInitGem sc_SaveRandomInitGem;
    int index;
    void Awake() {
        RandomInitGem();
    }

    void RandomInitGem() {
        // The int overload excludes 20, giving 0 to 19. Indexes 0 to 9 pick a prop from G_Props,
        // so the array needs at least ten entries. Indexes 10 to 19 spawn a gem and are never
        // recorded, so gems can repeat.
        index = Random.Range(0, 20);
        if (!sc_SaveRandomInitGem.randomValue.Contains(index)) {
            if (index < 10) {
                sc_SaveRandomInitGem.randomValue.Add(index);
                var initGem = Instantiate(G_Props[index]) as GameObject;
                initGem.transform.parent = this.transform;
                initGem.transform.position = this.transform.position;
            } else { 
                var initGem = Instantiate(G_Gem) as GameObject;
                initGem.transform.parent = this.transform;
                initGem.transform.position = this.transform.position;
            }
        }
        else {
            // An already used prop index draws again until it gets an unused prop or a gem.
            RandomInitGem();
        }
    }
    
}
