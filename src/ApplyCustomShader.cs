/*
 * At start, looks up each shared material's shader again with Shader.Find, using that shader's own
 * name, and reassigns it.
 */
using UnityEngine;

public class ApplyCustomShader : MonoBehaviour {

    Material[] m_Materials;
    string[] m_Shaders;

    void Start()
    {
        // These are shared materials, so the change reaches every renderer that uses them.
        m_Materials = renderer.sharedMaterials;
        m_Shaders = new string[m_Materials.Length];

        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Shaders[i] = m_Materials[i].shader.name;
        }

        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Materials[i].shader = Shader.Find(m_Shaders[i]);
        }
    }
}
