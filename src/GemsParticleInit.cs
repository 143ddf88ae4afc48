/*
 * Creates a fixed pool of five particle objects at Start. Each one is parented to this object and
 * active.
 */
using UnityEngine;

public class GemsParticleInit : MonoBehaviour {
    public GameObject G_ParticlePrefab;
    [HideInInspector]
    public GameObject[] G_ParticleArray;
    GameObject G_TempGo;
    int length = 5;
    void Start() {
        G_ParticleArray = new GameObject[length];
        for (int i = 0; i < G_ParticleArray.Length; i++) {
            G_ParticleArray[i] = Instantiate(G_ParticlePrefab) as GameObject;
            G_ParticleArray[i].transform.parent = this.transform;
            G_ParticleArray[i].SetActive(true);
        }
    }
}
