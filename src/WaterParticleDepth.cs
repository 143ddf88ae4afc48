/*
 * At start, puts this particle system's renderer on the configured sorting layer and order.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleSystem))]
public class WaterParticleDepth : MonoBehaviour
{
    public int m_OrderInLayer = 0;
    public string m_SortingLayer = "New Layer 1";

    void Start()
    {
        particleSystem.renderer.sortingLayerName = m_SortingLayer;
        particleSystem.renderer.sortingOrder = m_OrderInLayer;
    }
}
