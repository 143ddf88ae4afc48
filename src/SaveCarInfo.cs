using UnityEngine;
using LitJson;

/// <summary>
/// Part names of the assembled car, saved to PlayerPrefs as JSON each time one is set.
/// </summary>
public class SaveCarInfo {

    private static string m_Key = "SaveCarInfo";

    private string m_CarBodyName;
    private string m_CarLeftWheelName;
    private string m_CarRightWheelName;
    private string m_CarBigArmName;
    private string m_CarSmallArmName;
    private string m_CarToolName;

    public string carBodyName { get { return m_CarBodyName; } set { m_CarBodyName = value; Save(); } }
    public string carLeftWheelName { get { return m_CarLeftWheelName; } set { m_CarLeftWheelName = value; Save(); } }
    public string carRightWheelName { get { return m_CarRightWheelName; } set { m_CarRightWheelName = value; Save(); } }
    public string carBigArmName { get { return m_CarBigArmName; } set { m_CarBigArmName = value; Save(); } }
    public string carSmallArmName { get { return m_CarSmallArmName; } set { m_CarSmallArmName = value; Save(); } }
    public string carToolName { get { return m_CarToolName; } set { m_CarToolName = value; Save(); } }

    /// <summary>
    /// Reads the saved car back; loading sets each saved name, which saves the same data again.
    /// </summary>
    public static SaveCarInfo Load()
    {
        return JsonMapper.ToObject<SaveCarInfo>(PlayerPrefs.GetString(m_Key, "{}"));
    }

    private void Save()
    {
        PlayerPrefs.SetString(m_Key, JsonMapper.ToJson(this));
    }
}
