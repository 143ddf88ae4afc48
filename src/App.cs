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

    private MgrConfig m_MgrConfig;
    private MgrData m_MgrData;
    private MgrAudio m_MgrAudio;
    private MgrTool m_MgrTool;
    private MgrLevel m_MgrLevel;
    private MgrResource m_MgrResource;
    private MgrBundle m_MgrBundle;
    private MgrPrefab m_MgrPrefab;
    private MgrUnlock m_MgrUnlock;

    private static App Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("App");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<App>();
            }
            return m_Instance;
        }
    }

    private void Awake()
    {
        m_MgrConfig = new MgrConfig();
        m_MgrData = new MgrData();
        m_MgrAudio = gameObject.AddComponent<MgrAudio>();
        m_MgrTool = gameObject.AddComponent<MgrTool>();
        gameObject.AddComponent<FadeScene>();
        m_MgrLevel = new MgrLevel();
        m_MgrResource = new MgrResource();
        m_MgrBundle = new MgrBundle();
        m_MgrPrefab = new MgrPrefab();
        m_MgrUnlock = new MgrUnlock();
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
