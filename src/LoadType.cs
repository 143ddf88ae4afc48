/// <summary>
/// How MgrLevel loads a level: fade out, load and fade in; load and fade in; or load with no fade.
/// </summary>
public enum LoadType {
    LoadingCacheStreamFadeAsync,
    LoadingCacheStreamFadeInAsync,
    StreamAsync
}
