using UnityEngine;

/// <summary>
/// Static access to the game's managers. They live on one "App" object, made on first use and kept
/// across level loads; if that object is gone (destroyed), the next use makes a new one.
/// </summary>
public class App : MonoBehaviour {

    /// <summary>
    /// The current scene's manager; each MgrScene puts itself here in Awake.
    /// </summary>
    public static MgrScene MgrScene;

    private static App m_Instance;

    private MgrConfig m_MgrConfig = new MgrConfig();
    private MgrData m_MgrData = new MgrData();
    private MgrLevel m_MgrLevel = new MgrLevel();
    private MgrResource m_MgrResource = new MgrResource();
    private MgrBundle m_MgrBundle = new MgrBundle();
    private MgrPrefab m_MgrPrefab = new MgrPrefab();
    private MgrUnlock m_MgrUnlock = new MgrUnlock();
    private MgrAudio m_MgrAudio;
    private MgrTool m_MgrTool;

    private static App Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("App");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<App>();
                m_Instance.m_MgrAudio = go.AddComponent<MgrAudio>();
                m_Instance.m_MgrTool = go.AddComponent<MgrTool>();
                go.AddComponent<FadeScene>();
            }
            return m_Instance;
        }
    }

    public static MgrConfig MgrConfig { get { return Instance.m_MgrConfig; } }
    public static MgrData MgrData { get { return Instance.m_MgrData; } }
    public static MgrAudio MgrAudio { get { return Instance.m_MgrAudio; } }
    public static MgrTool MgrTool { get { return Instance.m_MgrTool; } }
    public static MgrLevel MgrLevel { get { return Instance.m_MgrLevel; } }
    public static MgrResource MgrResource { get { return Instance.m_MgrResource; } }
    public static MgrBundle MgrBundle { get { return Instance.m_MgrBundle; } }
    public static MgrPrefab MgrPrefab { get { return Instance.m_MgrPrefab; } }
    public static MgrUnlock MgrUnlock { get { return Instance.m_MgrUnlock; } }
}
