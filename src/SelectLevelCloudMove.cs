/*
 * Scrolls two clouds to the right at F_Speed units per second and wraps each one back to x = -60
 * once it reaches 60.
 */
using UnityEngine;

public class SelectLevelCloudMove : MonoBehaviour {

    public GameObject[] G_Cloud;
    public float F_Speed;

	void Start () {
	
	}
	
	void Update () {
        G_Cloud[0].transform.Translate(Vector3.right * F_Speed * Time.deltaTime);
        G_Cloud[1].transform.Translate(Vector3.right * F_Speed * Time.deltaTime);

	        for (int i = 0; i < 2; i++)
	        {
	            if (G_Cloud[i].transform.position.x >= 60)
	            {
	                // The reset also sets y and z to 0.
	                G_Cloud[i].transform.position = new Vector3(-60, 0, 0);
	            }
	        }
	}
}
