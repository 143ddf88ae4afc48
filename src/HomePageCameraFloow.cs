using UnityEngine;

public class HomePageCameraFloow : MonoBehaviour
{
    //第一关卡车
    public GameObject G_Car;

    //加载不同语言动画EngList
    public GameObject _EnglishTitle;
    public GameObject _ChinaTitle;
    /// <summary>
    /// 偏移值
    /// </summary>
    public float F_OffestX;
    /// <summary>
    /// 背景1
    /// </summary>
    public GameObject[] G_Background;
    int index;
    // Use this for initialization
    void Awake()
    {
        // Chinese, simplified or traditional, shows the Chinese title; every other language gets
        // English. Done in Awake, before the first frame.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            _ChinaTitle.SetActive(true);
            _EnglishTitle.SetActive(false);
        }
        else
        {
            _ChinaTitle.SetActive(false);
            _EnglishTitle.SetActive(true);
        }
    }

    void Start()
    {
        App.MgrAudio.Play("index_loop", true, 1.0f, 1.0f);
    }
    // Update is called once per frame
    void Update()
    {

        // Only the car's x is followed; the camera keeps its own y and z.
        transform.position = new Vector3(G_Car.transform.position.x + F_OffestX, transform.position.y, transform.position.z);

        // The two backgrounds leapfrog. Once the camera is more than 130 past one, it jumps to
        // index * 206 (206, 412, ...). The return limits this to one move per frame.
        if (transform.position.x > G_Background[0].transform.position.x)
        {
            if ((transform.position.x - G_Background[0].transform.position.x)>130)
            {
                index++;
                G_Background[0].transform.position = new Vector3(index * 206, 0, 0);
                return;
            }
        }
        if (transform.position.x > G_Background[1].transform.position.x)
        {
            if ((transform.position.x - G_Background[1].transform.position.x) > 130)
            {
                index++;
                G_Background[1].transform.position = new Vector3(index * 206, 0,0);
            }
        }
    }
}
