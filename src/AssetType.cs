/// <summary>
/// Where the car parts are loaded from: Resources, or an asset bundle.
/// </summary>
public enum AssetType {
    Resource,
    Bundle
}
