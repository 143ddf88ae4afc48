/*
 * Drives the home-page truck: Start reads each wheel's CircleCollider2D radius, FixedUpdate
 * samples wheel spin and torques every wheel while spin stays under a limit, and LateUpdate sizes
 * exhaust smoke from the body's forward speed.
 */
using UnityEngine;


public class HomePageCarMoveController : MonoBehaviour
{
    //车轮速度
    public float f_angularSpeed;
    public GameObject[] G_WheelsArray;
    public ParticleSystem PS_Smoke;
    public float F_currentSpeed;
    public float[] F_WheelsRadius;//车轮半径
    private float F_ParticleSize;
    // Use this for initialization
    void Start()
    {
        F_WheelsRadius = new float[G_WheelsArray.Length];
        for (int i = 0; i < G_WheelsArray.Length; i++)
        {
            F_WheelsRadius[i] = G_WheelsArray[i].GetComponent<CircleCollider2D>().radius;
        }
        PS_Smoke.enableEmission = true;
    }
    void FixedUpdate()
    {
        for (int i = 0; i < G_WheelsArray.Length; i++)
        {
            // Each pass overwrites the value, so CarMove sees only the last wheel's angular
            // velocity.
            f_angularSpeed = G_WheelsArray[i].rigidbody2D.angularVelocity;
        }
        CarMove();

    }
    /// <summary>
    /// 用于烟雾效果
    /// </summary>
    void LateUpdate()
    {

        F_ParticleSize = 2f + transform.rigidbody2D.velocity.x;
        PS_Smoke.emissionRate = 10f;
        PS_Smoke.startLifetime = 1.2f;
        // Size is 2 plus horizontal speed, held to 2..8; at 3 units/s it is 5.
        PS_Smoke.startSize = Mathf.Clamp(F_ParticleSize, 2f, 8f);
        PS_Smoke.startSpeed = 1f;
    }
    void CarMove()
    {

        if (f_angularSpeed > -250 && f_angularSpeed < 250)
        {
            for (int i = 0; i < G_WheelsArray.Length; i++)
            {
                // Speed 5, radius 0.5 and a 0.02 step give -2 × 10 × 10000 × 0.02 = -4000.
                G_WheelsArray[i].rigidbody2D.AddTorque(-2 * (F_currentSpeed / F_WheelsRadius[i]) * 10000 * Time.fixedDeltaTime);
            }
        }
        else
        {
            return;
        }
    }

}
