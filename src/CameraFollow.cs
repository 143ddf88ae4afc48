/*
 * Moves the camera each frame toward a target plus an offset on x and y, keeping its z. It clamps
 * the result to optional bounds, which Awake narrows on screens wider than the default aspect.
 */
using UnityEngine;

[AddComponentMenu("Norvalia/CameraFollow")]
public class CameraFollow : MonoBehaviour {

    public Vector2 m_MaxXAndY;
    public Vector2 m_MinXAndY;
    public Vector2 m_DefaultResolution = new Vector2(1024, 768);
    public Transform m_Target;
    public float m_XSmooth = 1;
    public float m_YSmooth = 1;
    public float m_XOffset;
    public float m_YOffset;

	Transform _Transform;
	bool _Limit;

	// Use this for initialization
	void Awake () {
		_Transform = transform;

        // Leaving both bounds at zero turns clamping off entirely.
        if (m_MaxXAndY != Vector2.zero || m_MinXAndY != Vector2.zero)
        {
            _Limit = true;
            // The visible half-width is aspect × orthographicSize, so the extra width beyond the
            // default aspect comes off each side. With orthographicSize 5, 16:9 against 1024×768
            // gives (1.778 − 1.333) × 5 ≈ 2.22.
            m_MaxXAndY.x -= (camera.aspect - m_DefaultResolution.x / m_DefaultResolution.y) * camera.orthographicSize;
            m_MinXAndY.x += (camera.aspect - m_DefaultResolution.x / m_DefaultResolution.y) * camera.orthographicSize;
        }
        else
        {
            _Limit = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        FollowTarget();
	}

    void FollowTarget()
    {
        // Each frame closes a share of the gap to the offset target, so the camera settles offset
        // from the target.
        float x = Mathf.Lerp(_Transform.position.x, m_Target.position.x + m_XOffset, Time.deltaTime * m_XSmooth);
        float y = Mathf.Lerp(_Transform.position.y, m_Target.position.y + m_YOffset, Time.deltaTime * m_YSmooth);
       

        if (_Limit)
        {
            if (x > m_MaxXAndY.x) {
                x = m_MaxXAndY.x;
            }
            
            // Min is checked after max, so if the narrowed bounds cross, the min value wins.
            if (x < m_MinXAndY.x) {
                x = m_MinXAndY.x;
            }
            
            if (y > m_MaxXAndY.y) {
				y = m_MaxXAndY.y;
            }
            
            if (y < m_MinXAndY.y) {
				y = m_MinXAndY.y;
            }
        }

        _Transform.position = new Vector3(x, y, _Transform.position.z);
    }
}
