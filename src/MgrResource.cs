using UnityEngine;

/// <summary>
/// Loads assets by name from the Resources folder of their root.
/// </summary>
public class MgrResource {

    // Folders under Resources, in ResourceRoot order.
    private string[] m_Folders = { "Prefabs/", "Textures/", "Audio/" };

    public Object Load(string name, ResourceRoot root)
    {
        return Resources.Load(m_Folders[(int)root] + name);
    }

    public T Load<T>(string name, ResourceRoot root) where T : Object
    {
        return Resources.Load<T>(m_Folders[(int)root] + name);
    }
}
