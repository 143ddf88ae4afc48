using UnityEngine;

// Update the sorting layer of the particle based on a settings on a sprite renderer

[AddComponentMenu("Norvalia/ParticleDepth")]
[RequireComponent (typeof (SpriteRenderer))]
[RequireComponent (typeof (ParticleSystem))]
public class ParticleDepth : MonoBehaviour
{
    /// <summary>
    /// Copies the sprite's sorting settings so the particles draw at the same depth.
    /// </summary>
    void Start()
    {
        SpriteRenderer Sprite = GetComponent<SpriteRenderer>();

        particleSystem.renderer.sortingLayerID = Sprite.sortingLayerID;
        particleSystem.renderer.sortingOrder = Sprite.sortingOrder;
    }
}
