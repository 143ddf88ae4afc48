using UnityEngine;

/// <summary>
/// Saved game data: the assembled car and whether the paid content is unlocked, both kept in
/// PlayerPrefs so they survive a restart.
/// </summary>
public class MgrData {

    public SaveCarInfo C_SaveCarInfo = SaveCarInfo.Load();
    // The car prefab used in bundle mode.
    public GameObject _Car;

    public bool _Unlock
    {
        get
        {
            return PlayerPrefs.GetInt("Unlock", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Unlock", value ? 1 : 0);
        }
    }
}
