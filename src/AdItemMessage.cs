/// <summary>
/// One advertised app: its ID and the height of its big image in Chinese and in English.
/// </summary>
public class AdItemMessage {
	public int AppID;
	public int BigAdTexHeightCn;
	public int BigAdTexHeightEn;
}
