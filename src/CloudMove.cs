/*
 * Scrolls three cloud layers rightward every frame, each layer being two child objects moved at
 * one, two and three times speed. When any child's local x reaches F_EndX, it jumps back to
 * -F_StartX, so each layer's two children loop endlessly.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {
    public GameObject[] cloud;
    public float speed;
    public float F_StartX;
    public float F_EndX;

	// Update is called once per frame
	void  Update () {
        cloud[0].transform.GetChild(0).transform.Translate(Vector3.right * Time.deltaTime * speed * 1);
        cloud[0].transform.GetChild(1).transform.Translate(Vector3.right * Time.deltaTime * speed * 1);

        cloud[1].transform.GetChild(0).transform.Translate(Vector3.right * Time.deltaTime * speed * 2);
        cloud[1].transform.GetChild(1).transform.Translate(Vector3.right * Time.deltaTime * speed * 2);

        cloud[2].transform.GetChild(0).transform.Translate(Vector3.right * Time.deltaTime * speed * 3);
        cloud[2].transform.GetChild(1).transform.Translate(Vector3.right * Time.deltaTime * speed * 3);

        // This wrap check reads children 0 and 1 of every array entry, but only the first three
        // entries are moved above.
        for (int j = 0; j < cloud.Length;j++ )
        {
            for (int i = 0; i < 2; i++)
            {
                if (cloud[j].transform.GetChild(i).transform.localPosition.x >= F_EndX)
                {
                    // F_StartX is negated, so a positive value restarts the child on the left; y
                    // and z are also reset to zero.
                    cloud[j].transform.GetChild(i).transform.localPosition = new Vector3(-F_StartX, 0, 0);
                }
            }
        }

	}
}
