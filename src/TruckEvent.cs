/*
 * Places the truck at T_TruckPos, records each wheel's collider radius, then drives the wheels
 * with torque while isStartMove is set. The isPlayAnimation flag plays the small dragon's blink
 * once.
 */
using UnityEngine;

public class TruckEvent : MonoBehaviour {
    private GameObject smallDragon;
    private Animator SmallDragonAni;
    public GameObject[] truckWheels;
    public float[] truckWheelsRaduis;
    public float speed = 1.5f;

    public Vector3 T_TruckPos;

    [HideInInspector] 
    public bool isStartMove;
    [HideInInspector]
    public bool isPlayAnimation;

	void Start () {
        transform.position = T_TruckPos;

        truckWheelsRaduis = new float[truckWheels.Length];
        smallDragon = GameObject.FindGameObjectWithTag("SmallDragon");
        SmallDragonAni = smallDragon.transform.GetComponent<Animator>();

        for (int i = 0; i < truckWheels.Length; i++)
        {
            truckWheelsRaduis[i] = truckWheels[i].GetComponent<CircleCollider2D>().radius;
            
        }
	    
	}

    void FixedUpdate()
    {
        if (isStartMove)
        {
            for (int i = 0; i < truckWheels.Length; i++)
            {
                truckWheels[i].rigidbody2D.fixedAngle = false;
                // Torque scales inversely with radius. Speed 1.5 on a wheel of radius 0.5 gives -2
                // × 3 × 10 = -60, a clockwise push each physics step.
                truckWheels[i].rigidbody2D.AddTorque(-2f * (speed / truckWheelsRaduis[i]) * 10);
            }
        }
    }

    void Update()
    {
        if (isPlayAnimation)
        {
            SmallDragonAni.Play("SmallDragon_Blink");
            // Clearing the flag at once makes the blink start a single time per request from
            // VioltStopPosition.
            isPlayAnimation = false;
        }
    }
}
