/*
 * Simulates a 2D water surface as a row of spring nodes along the top of the BoxCollider2D and
 * draws it as a strip mesh. CreateWater lays out the nodes, the mesh and one trigger child per
 * edge, and keeps node state in serialized hidden arrays. Start only runs Init, so those arrays
 * must already be built. Each trigger's WaterDetector calls Splash, which pushes the nearest node
 * and may spawn particles and sound. FixedUpdate applies springs, idle waves and spreading between
 * neighbours, then UpdateWater rewrites the vertices.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider2D))]
public class Water : MonoBehaviour
{
    public enum Shape
    {
        Rectangle,
        Ellipse,
    }
    public string m_SortingLayer = "Default";

    /// <summary>
    /// Node heights in m_NodeYs rest at m_Top, and every per-node array has m_EdgeCount + 1
    /// entries, for example 11 for 10 edges.
    /// </summary>
    [HideInInspector()]
    public float[] m_NodeXs;
    [HideInInspector()]
    public float[] m_NodeYs;
    [HideInInspector()]
    public Vector3[] m_Vectors;
    [HideInInspector()]
    public float[] m_Velocities;
    [HideInInspector()]
    public float[] m_Accelerations;
    [HideInInspector()]
    public float m_Top;
    /// <summary>
    /// Holds the bottom y of each node: flat for Rectangle, a half-ellipse for Ellipse.
    /// </summary>
    [HideInInspector()]
    public float[] m_Bottoms;

    public Shape m_Shape;

    public int m_OrderInLayer;
    public int m_EdgeCount;
    public int m_IdleWaveNum;
    public float m_IdleWaveForce;
    public float m_IdleWavesSpeed;
    public GameObject m_Splash;

    public Vector2 m_MaxVelocity;
    public float m_Tension = 0.02f;
    public float m_Damping = 0.04f;
    public float m_Spread = 0.05f;
    public float m_SplashRate = 0.1f;
    public string m_SplashAudioName = "Water_1";
    public float m_VelocityScale = 1;
    int _LastIdleWaveColumn = -1;

    GameObject[] _Colliders;
    Mesh _Mesh;
    BoxCollider2D _BoxCollider2D;
    int _NodeCount;
    float _Time;
    float _IdleWaveCounter;
    float[] _IdleForces;
    float _LastTime = 0;
    SpriteRenderer _SpriteRenderer;

    void Start()
    {
        Init();
    }

    void Init()
    {
        _NodeCount = m_EdgeCount + 1;
        this._IdleForces = new float[this._NodeCount];
        this._Mesh = GetComponent<MeshFilter>().sharedMesh;

        renderer.sortingLayerName = m_SortingLayer;
        renderer.sortingOrder = m_OrderInLayer;

        this._BoxCollider2D = this.GetComponent<BoxCollider2D>();
    }

    public void Splash(float xpos, Vector2 velocity)
    {
        // The impact is scaled first, then each axis is clamped to ±m_MaxVelocity on its own.
        velocity *= m_VelocityScale;
        velocity.x = Mathf.Clamp(velocity.x, -this.m_MaxVelocity.x, this.m_MaxVelocity.x);
        velocity.y = Mathf.Clamp(velocity.y, -this.m_MaxVelocity.y, this.m_MaxVelocity.y);

        // Positions are in the water's local space, the same space as the node x values. Outside
        // the node span nothing happens.
        if (xpos >= this.m_NodeXs[0] && xpos <= this.m_NodeXs[this.m_NodeXs.Length - 1])
        {
            xpos -= this.m_NodeXs[0];
            // Maps xpos linearly onto the nearest node. For a span of −5 to 5 with 11 nodes, xpos
            // 1.2 gives 10 × 6.2 / 10 = 6.2, which rounds to node 6 at x = 1.
            int index = Mathf.RoundToInt((this.m_NodeXs.Length - 1) * (xpos / (this.m_NodeXs[this.m_NodeXs.Length - 1] - this.m_NodeXs[0])));

            // Only the vertical part pushes the surface; the horizontal part only shapes the
            // splash.
            this.m_Velocities[index] += velocity.y;

            // A particle splash happens on about m_SplashRate of calls, roughly one in ten at 0.1.
            if(m_Splash && Random.value < m_SplashRate)
            {
                // Lifetime grows with the impact: vx 0.1 and vy 0.2 give 0.5 + 0.2 + 0.8 = 1.5 s.
                float life = 0.5f + Mathf.Abs(velocity.x) * 2 + Mathf.Abs(velocity.y) * 4;

                // Sound plays only while the water renderer is visible and once a random 0.15 to
                // 0.3 s has passed since the last sound.
                if (renderer.isVisible && Time.time - _LastTime > Random.Range(0.15f,0.3f))
                {
                    App.MgrAudio.MultPlay(m_SplashAudioName, life);
                    _LastTime = Time.time;
                }

                Vector3 pos = this.transform.TransformPoint(new Vector3(this.m_NodeXs[index], m_NodeYs[index] - 0.5f));
                Quaternion rot = Quaternion.Euler(new Vector3(45 * velocity.x - 90, 90,-90));
                GameObject ob = Instantiate(m_Splash, pos, rot) as GameObject;
                ob.transform.parent = this.transform;

                // Start speed grows with the square of the vertical impact: vy 0.2 gives 5 + (0.5
                // + 1)² = 7.25.
                ob.GetComponent<ParticleSystem>().startSpeed = 5 + Mathf.Pow(Mathf.Abs(velocity.y * 2.5f) + 1, 2);
                ob.GetComponent<ParticleSystem>().startLifetime = life;

                ob.GetComponent<ParticleSystem>().Play();
                // The splash is parented to the water and is destroyed when its particle lifetime
                // ends.
                Destroy(ob, life);
            }
        }
    }

    public void CreateWater()
    {
        Init();

        // Removes every child, including any splash objects still alive, before the new triggers
        // are built.
        DestroyColliders();

        // Collider center and size are in local space, so the nodes, the mesh and the triggers all
        // share the water's local frame.
        float left = this._BoxCollider2D.center.x - this._BoxCollider2D.size.x * 0.5f;
        float width = this._BoxCollider2D.size.x;
        this.m_Top = this._BoxCollider2D.center.y + this._BoxCollider2D.size.y * 0.5f;
        float bottom = this._BoxCollider2D.center.y - this._BoxCollider2D.size.y * 0.5f;

        this.m_NodeXs = new float[_NodeCount];
        this.m_NodeYs = new float[_NodeCount];
        this.m_Velocities = new float[_NodeCount];
        this.m_Accelerations = new float[_NodeCount];
        this.m_Bottoms = new float[_NodeCount];
        
        _Colliders = new GameObject[m_EdgeCount];

        for (int i = 0; i < _NodeCount; i++)
        {
            this.m_NodeYs[i] = this.m_Top;
            // Nodes are evenly spaced, with the first at left and the last at left + width.
            this.m_NodeXs[i] = left + width * i / m_EdgeCount;
            this.m_Accelerations[i] = 0;
            this.m_Velocities[i] = 0;
        }

        // UpdateWater below writes to _Mesh: a fresh MeshFilter has none yet.
        Mesh mesh = this._Mesh = new Mesh();

        // There are two vertices per node: the even index is on the bottom, the odd index on the
        // surface.
        this.m_Vectors = new Vector3[_NodeCount * 2];

        float uvstep = 1f / m_EdgeCount;

        Vector2[] uvs = new Vector2[_NodeCount * 2];

        int[] indexs = new int[m_EdgeCount * 2 * 3];

        switch (m_Shape)
        {
            case Shape.Rectangle:
                for (int i = 0; i < _NodeCount; i++)
                {
                    m_Bottoms[i] = bottom;
                }
                break;
            case Shape.Ellipse:
                // Half-axis a spans half the width and b spans the full box height. The bottom
                // therefore meets the surface at both ends and reaches top − b at the centre.
                float a = width / 2;
                float b = this._BoxCollider2D.size.y;
                float x;
                float y;
                for (int i = 0; i < _NodeCount; i++)
                {
                    x = width * i / m_EdgeCount - 0.5f * width;
                    y = -Mathf.Sqrt(Mathf.Pow(b, 2) - Mathf.Pow(x * b / a , 2));
                    m_Bottoms[i] = m_Top + y;
                }
                break;
        }

        for (int i = 0; i < _NodeCount; i++)
        {
            this.m_Vectors[i * 2] = new Vector3(m_NodeXs[i], m_Bottoms[i]);
            this.m_Vectors[i * 2 + 1] = new Vector3(m_NodeXs[i], m_NodeYs[i]);
            uvs[i * 2] = new Vector2(uvstep * i, 0);
            uvs[i * 2 + 1] = new Vector2(uvstep * i, 1);
        }
        
        for (int i = 0; i < m_EdgeCount; i++)
        {
            // Quad i uses vertices 2i to 2i+3 as the triangles (2i, 2i+1, 2i+2) and (2i+2, 2i+1,
            // 2i+3).
            indexs[i * 6] = i * 2;
            indexs[i * 6 + 1] = i * 2 + 1;
            indexs[i * 6 + 2] = i * 2 + 2;
            indexs[i * 6 + 3] = i * 2 + 2;
            indexs[i * 6 + 4] = i * 2 + 1;
            indexs[i * 6 + 5] = i * 2 + 3;

            _Colliders[i] = new GameObject();
            _Colliders[i].name = "Trigger";
            _Colliders[i].AddComponent<BoxCollider2D> ();
            _Colliders[i].transform.parent = this.transform;
            // Each trigger sits at the middle of its edge, half a unit below the surface, scaled
            // on x to the edge width.
            _Colliders[i].transform.localPosition = new Vector3(left + width * (i + 0.5f) / m_EdgeCount, m_Top - 0.5f, 0);
            
            _Colliders[i].transform.localScale = new Vector3(width / m_EdgeCount, 1, 1);
            _Colliders[i].GetComponent<BoxCollider2D>().isTrigger = true;
            _Colliders[i].AddComponent<WaterDetector>();
            UpdateWater();
        }
        
        mesh.vertices = this.m_Vectors;
        mesh.uv = uvs;
        mesh.triangles = indexs;
        this.GetComponent<MeshFilter>().mesh = mesh;
    }

    void DestroyColliders()
    {
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    void UpdateWater()
    {
        for (int i = 0; i < _NodeCount; i++)
        {
            this.m_Vectors[i * 2] = new Vector3(m_NodeXs[i], m_Bottoms[i]);
            this.m_Vectors[i * 2 + 1] = new Vector3(m_NodeXs[i], m_NodeYs[i]);
        }
        
        // Vertices are written before BufferEdge adjusts the edge heights, so that adjustment
        // shows on the next update.
        this._Mesh.vertices = m_Vectors;

        BufferEdge();
    }

    void BufferEdge()
    {
        // The first and last six nodes scale their offset from m_Top by i/6. Node 0 and the last
        // node stay at m_Top, and node 3 keeps half its offset. At least six nodes are needed.
        int fadeCount = 6;

        for (int i = 0; i < fadeCount; i++)
        {
            m_NodeYs[i] = (m_NodeYs[i] - this.m_Top) * (i / (float)fadeCount) + this.m_Top;
            int j = this._NodeCount - i - 1;
            m_NodeYs[j] = (m_NodeYs[j] - this.m_Top) * (i / (float)fadeCount) + this.m_Top;
        }
    }

    void FixedUpdate()
    {
        if (m_IdleWaveForce > 0 && m_IdleWaveNum > 0)
        {
            // This is integer division: 21 nodes and 3 waves give a spacing of 7, so the pushes
            // land on columns c, c + 7 and c + 14 for c from 0 to 6.
            int waveSpacing = this._NodeCount / m_IdleWaveNum;
            // The array is fresh zeros each step, so an idle push lasts a single physics step.
            this._IdleForces = new float[this._NodeCount];

            // The counter moves m_IdleWavesSpeed columns per second, and a push fires only when
            // its whole-number part changes.
            this._IdleWaveCounter = Mathf.MoveTowards(this._IdleWaveCounter, waveSpacing - 1, Time.fixedDeltaTime * this.m_IdleWavesSpeed);
            if ((int)(this._IdleWaveCounter) != this._LastIdleWaveColumn)
            {
                for (int i = 0; i < this.m_IdleWaveNum; i++)
                {
                    int s = (int)this._IdleWaveCounter + i * waveSpacing;
                    this._IdleForces[s] -= this.m_IdleWaveForce;
                }
                this._LastIdleWaveColumn = (int)this._IdleWaveCounter;
            }

            // Reaching the last column restarts the sweep from column 0.
            if (this._IdleWaveCounter == waveSpacing - 1)
            {
                this._IdleWaveCounter = 0;
            }
        }

        for (int i = 0; i < this.m_NodeXs.Length; i++)
        {
            // This is a spring toward m_Top plus damping on velocity. With tension 0.02, a node at
            // rest 1 above m_Top gets an acceleration of −0.02.
            float a = this.m_Tension * (this.m_NodeYs[i] - this.m_Top) + this.m_Velocities[i] * this.m_Damping;

            a += this._IdleForces[i];

            this.m_Accelerations[i] = -a;
            // Steps are per physics tick and not scaled by time. Height uses the velocity from
            // before this tick's acceleration.
            this.m_NodeYs[i] += this.m_Velocities[i];
            this.m_Velocities[i] += this.m_Accelerations[i];
        }

        float[] leftDeltas = new float[this.m_NodeXs.Length];
        float[] rightDeltas = new float[this.m_NodeXs.Length];
        for (int pass = 0; pass < 8; pass++)
        {
            for (int i = 0; i < this.m_NodeXs.Length; i++)
            {
                if (i > 0)
                {
                    // With spread 0.05, a node 1 above its left neighbour gives that neighbour
                    // 0.05 more velocity now and, after the sweep, 0.05 more height.
                    leftDeltas[i] = this.m_Spread * (this.m_NodeYs[i] - this.m_NodeYs[i - 1]);
                    this.m_Velocities[i - 1] += leftDeltas[i];

                }
                if (i < this.m_NodeXs.Length - 1)
                {
                    rightDeltas[i] = this.m_Spread * (this.m_NodeYs[i] - this.m_NodeYs[i + 1]);
                    this.m_Velocities[i + 1] += rightDeltas[i];
                }
            }
             
            // Heights change only once all deltas of the pass are computed, so every delta in a
            // pass comes from the same heights.
            for (int i = 0; i < this.m_NodeXs.Length; i++)
            {
                if (i > 0)
                {
                    this.m_NodeYs[i - 1] += leftDeltas[i];
                }
                if (i < this.m_NodeXs.Length - 1)
                {
                    this.m_NodeYs[i + 1] += rightDeltas[i];
                }
            }
        }

        UpdateWater();
    }
}
