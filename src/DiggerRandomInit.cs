/*
 * Builds the player's digger at startup from the saved car choice. It instantiates the car prefab
 * under this object and takes the DiggerMove from the prefab's child named Car. It then gives the
 * body, both wheels and both arms their sprites, and turns the saved tool name into a tool index.
 * Each sprite comes either straight from Resources or from an asset bundle through a coroutine
 * callback, depending on the configured asset type. Every part step reads the DM field, so the
 * body step has to run first.
 */
using UnityEngine;
using LitJson;

public class DiggerRandomInit : MonoBehaviour {
    GameObject G_CarPre;
    DiggerMove DM;
    void Awake() {
        GetCarAssemblyInfo();
    }

    /// <summary>
    /// The body step creates the car and sets DM. If the wheel, arm or tool step ran before it, DM
    /// would still be null.
    /// </summary>
    void GetCarAssemblyInfo() {
        GetCarBodyInfo();
        GetCarWheelsInfo();
        GetCarBigArmInfo();
        GetCarSmallArmInfo();
        GetCarToolInfo();
        
        // In bundle mode the part loads started above are still running as coroutines when this
        // line runs. For that reason the unload of the Parts bundle is passed to YieldMethod with
        // 5 instead of being called directly.
        App.MgrTool.YieldMethod(5, () => { 
            App.MgrBundle.Unload("Parts", false);
        });
    }

    void GetCarBodyInfo() {
        GameObject _Car;
        // Resource mode loads the car prefab by its saved body name. Bundle mode instantiates the
        // prefab already held in App.MgrData._Car.
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            _Car = (GameObject)App.MgrResource.Load(App.MgrData.C_SaveCarInfo.carBodyName, ResourceRoot.PrefabRoot);
        }
        else {
            _Car = App.MgrData._Car;
        }
        G_CarPre = Instantiate(_Car) as GameObject;
        G_CarPre.transform.parent = this.transform;
        // Every later part lookup, and the controller state set below, goes through this
        // DiggerMove.
        DM = G_CarPre.transform.FindChild("Car").GetComponent<DiggerMove>();
        SpriteRenderer body = DM.G_CarBody.GetComponent<SpriteRenderer>();
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            body.sprite = App.MgrResource.Load<Sprite>(App.MgrData.C_SaveCarInfo.carBodyName, ResourceRoot.TextureRoot);
        }
        else {
            // The bundle key is the body name URL-escaped with every % removed, and the raw name
            // is the asset name. The sprite is copied from the loaded object's SpriteRenderer.
            // Only this body callback fades the scene in, so in Resource mode no fade starts from
            // this method.
            StartCoroutine(App.MgrBundle.IE_LoadAsset<GameObject>(WWW.EscapeURL(App.MgrData.C_SaveCarInfo.carBodyName).Replace("%", string.Empty), App.MgrData.C_SaveCarInfo.carBodyName, (ob) => {
                body.sprite = (ob as GameObject).GetComponent<SpriteRenderer>().sprite;
                FadeScene.FadeIn();
            },true));
        }
        // The car starts with no controller; the engine start hands it to the player 0.8 s later.
        DM._ControllerState = DiggerMove.ControllerStates.NoneController;
        DM.CarDrivingAudioChange(4);
    }

    void GetCarWheelsInfo() {
        // Wheel 0 takes the left-wheel name and wheel 1 the right. Each renderer is captured in a
        // local before its load starts, so each callback writes to its own wheel.
        SpriteRenderer leftWheel = DM.wheels[0].GetComponent<SpriteRenderer>();
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            leftWheel.sprite = App.MgrResource.Load<Sprite>(App.MgrData.C_SaveCarInfo.carLeftWheelName, ResourceRoot.TextureRoot);
        }
        else {
            StartCoroutine(App.MgrBundle.IE_LoadAsset<GameObject>(WWW.EscapeURL(App.MgrData.C_SaveCarInfo.carLeftWheelName).Replace("%", string.Empty), App.MgrData.C_SaveCarInfo.carLeftWheelName, (ob) =>
            {
                leftWheel.sprite = (ob as GameObject).GetComponent<SpriteRenderer>().sprite;
            },true));
        }

        SpriteRenderer rightWheel = DM.wheels[1].GetComponent<SpriteRenderer>();
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            rightWheel.sprite = App.MgrResource.Load<Sprite>(App.MgrData.C_SaveCarInfo.carRightWheelName, ResourceRoot.TextureRoot);
        }
        else {
            StartCoroutine(App.MgrBundle.IE_LoadAsset<GameObject>(WWW.EscapeURL(App.MgrData.C_SaveCarInfo.carRightWheelName).Replace("%", string.Empty), App.MgrData.C_SaveCarInfo.carRightWheelName, (ob) =>
            {
                rightWheel.sprite = (ob as GameObject).GetComponent<SpriteRenderer>().sprite;
            }, true));
        }
    }

    void GetCarBigArmInfo() {
        SpriteRenderer bigArm = DM.G_BigArm.GetComponent<SpriteRenderer>();
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            bigArm.sprite = App.MgrResource.Load<Sprite>(App.MgrData.C_SaveCarInfo.carBigArmName, ResourceRoot.TextureRoot);
        }
        else {
            StartCoroutine(App.MgrBundle.IE_LoadAsset<GameObject>(WWW.EscapeURL(App.MgrData.C_SaveCarInfo.carBigArmName).Replace("%", string.Empty), App.MgrData.C_SaveCarInfo.carBigArmName, (ob) =>
            {
                bigArm.sprite = (ob as GameObject).GetComponent<SpriteRenderer>().sprite;
            }, true));
        }
    }

    void GetCarSmallArmInfo() {
        SpriteRenderer smallArm = DM.G_SmallArm.GetComponent<SpriteRenderer>();
        if (App.MgrConfig._AssetType == AssetType.Resource) {
            smallArm.sprite = App.MgrResource.Load<Sprite>(App.MgrData.C_SaveCarInfo.carSmallArmName, ResourceRoot.TextureRoot);
        }
        else {
            StartCoroutine(App.MgrBundle.IE_LoadAsset<GameObject>(WWW.EscapeURL(App.MgrData.C_SaveCarInfo.carSmallArmName).Replace("%", string.Empty), App.MgrData.C_SaveCarInfo.carSmallArmName, (ob) =>
            {
                smallArm.sprite = (ob as GameObject).GetComponent<SpriteRenderer>().sprite;
            }, true));
        }
    }

    void GetCarToolInfo() {
        // Maps the five known tool names, in order, to toolIndex 0 through 4. Any other name
        // leaves toolIndex unchanged. GemsOreEvent adds a 0.8 s wait when this index is 1 or more.
        if (App.MgrData.C_SaveCarInfo.carToolName == "工具1") {
            DM.toolIndex = 0;
        } else if (App.MgrData.C_SaveCarInfo.carToolName == "工具2") {
            DM.toolIndex = 1;
        } else if (App.MgrData.C_SaveCarInfo.carToolName == "工具3") {
            DM.toolIndex = 2;
        } else if (App.MgrData.C_SaveCarInfo.carToolName == "工具4") {
            DM.toolIndex = 3;
        } else if (App.MgrData.C_SaveCarInfo.carToolName == "工具5") {
            DM.toolIndex = 4;
        }
    }
}
