/*
 * Builds a vertical ad list inside a scrolling view from the static Message and RandomList, which
 * must both be set before Start runs. Start tints the background. It then picks the app-ID list
 * for the current export type when Message.Type is 0, or uses RandomList otherwise, and hands the
 * list to InitAdItems. InitAdItems stacks spacer and ad-item prefabs downward under _MoveView. The
 * close button destroys the view and then frees unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
public class AdView : MonoBehaviour {

    public static AdMessage Message;
    public static List<int> RandomList;
    public static string AdUrlRoot = "http://adserver.example/AD/";

    public GameObject _Root;
    public GameObject _AdItem;
    public GameObject _AdSpace;

    public GameObject _Close;
    public GameObject _MoveView;

    public UITexture _BG;

    private void Start() 
    {
        // The alpha is overwritten before the color is copied to _BG, so whatever alpha the
        // message carried is ignored.
        Message.BGColor.a = 255;
        _BG.color = Message.BGColor;

        if (Message.Type == 0)
        {
            // An export type with no case here never calls InitAdItems, so the view gets no items
            // and not even the top spacer.
            switch (App.MgrConfig._ExportType)
            {
                case ExportType.ApplePay:
                    InitAdItems(Message.AppleList);
                    break;
                case ExportType.GoogleFree:
                case ExportType.GooglePaid:
                    InitAdItems(Message.GoogleList);
                    break;
                case ExportType.AmazonFree:
                case ExportType.AmazonPaid:
                    InitAdItems(Message.AmazonList);
                    break;
            }
        }
        else
        {
            InitAdItems(RandomList);
        }

        UIEventListener.Get(_Close).onPress = (go, isDown) =>
        {
            if (isDown)
            {
                App.MgrAudio.MultPlay("button_press", 1, 1);
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        };
    }

    //通用函数 初始化生成广告位
    public void InitAdItems(List<int> list)
    {
        // height is a running y offset that only decreases, and each prefab is placed relative to
        // it. Example: the top spacer goes to -10 and height becomes -20; an English item 200 tall
        // is centred at -120 and height becomes -220; its spacer goes to -230 and height becomes
        // -240.
        int height = 0;
        GameObject firstSpace = NGUITools.AddChild(_MoveView, _AdSpace);
        firstSpace.transform.localPosition = new Vector3(0, -10, 0);
        height -= 20;
        foreach (int i in list)
        {
            // The running app's own ID is skipped, so no item is built for it. A list ID that
            // matches several entries in ADItemMessages adds one item per match.
            if (i == App.MgrConfig._AppID) continue;

            foreach (AdItemMessage w in Message.ADItemMessages)
            {
                if (i == w.AppID)
                {
                    GameObject adItem = NGUITools.AddChild(_MoveView, _AdItem);
                    adItem.GetComponent<AdItem>().Init(w);
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        adItem.transform.localPosition = new Vector3(0, height - w.BigAdTexHeightCn / 2, 0);
                        height -= w.BigAdTexHeightCn;
                    }
                    else
                    {
                        adItem.transform.localPosition = new Vector3(0, height - w.BigAdTexHeightEn / 2, 0);
                        height -= w.BigAdTexHeightEn;

                    }

                    GameObject insertSpace = NGUITools.AddChild(_MoveView, _AdSpace);
                    insertSpace.transform.localPosition = new Vector3(0, height - 10, 0);
                    height -= 20;
                }
            }
        }
    }
}
