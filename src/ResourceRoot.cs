/// <summary>
/// Folder under Resources that MgrResource loads from: Prefabs/, Textures/, Audio/.
/// </summary>
public enum ResourceRoot {
    PrefabRoot,
    TextureRoot,
    AudioRoot
}
