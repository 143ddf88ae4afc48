/*
 * Sets the seesaw body's centre of mass to a start point, then moves it to this trigger's local
 * position when either wheel enters.
 */
using UnityEngine;

/// <summary>
/// 翘板
/// 翘板初始质心
/// </summary>
public class SeesawEvent : MonoBehaviour {
    public GameObject G_Seesaw;
    public Transform T_StartPos;

    void Start()
    {
        //标志刚心
        G_Seesaw.rigidbody2D.centerOfMass = T_StartPos.localPosition;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.name == "轮_R" || other.transform.name == "轮_L")
        {
            //标志刚心
            G_Seesaw.rigidbody2D.centerOfMass = transform.localPosition;
        }
    }
}
