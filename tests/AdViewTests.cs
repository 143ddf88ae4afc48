/*
 * Builds an AdView panel from a fixed ad message and checks what it lays out. The tests cover
 * which store list the message type and export type select, which image and height the system
 * language picks, where items and spacers sit, the panel's clip rectangle, and that Close destroys
 * the panel. Show fills the host's texture table and the static AdView inputs before it builds the
 * panel. Each test therefore sets the export type, language or screen size first and then calls
 * Show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdViewTests : GameTest
{
	AdView m_View;
	GameObject m_Move, m_Close, m_Panel;

	/// <summary>
	/// Builds one ad entry; cn and en are the image heights the view uses for Chinese and English.
	/// </summary>
	static AdItemMessage Msg(int id, int cn, int en) { return new AdItemMessage { AppID = id, BigAdTexHeightCn = cn, BigAdTexHeightEn = en }; }

	// The list the ad service delivers: each list names its own app (Apple 1, Google 2, Amazon 3, random 4), 7 is this app.
	// The ad server holds images for apps 1 to 4; app 5 has none.
	void Show(int type)
	{
		foreach (int id in new[] { 1, 2, 3, 4 })
			foreach (string language in new[] { "_cn", "_en" })
				Host.RegisterTexture(AdView.AdUrlRoot + id + language + ".png", new Texture2D(id + language));
		AdView.Message = new AdMessage { BGColor = new Color(0.2f, 0.4f, 0.6f, 0.1f), Type = type,
			AppleList = new List<int> { 1, 7, 9, 5 }, GoogleList = new List<int> { 2 }, AmazonList = new List<int> { 3 },
			ADItemMessages = new List<AdItemMessage> { Msg(1, 100, 200), Msg(2, 1, 2), Msg(3, 1, 2), Msg(4, 60, 40), Msg(5, 50, 80), Msg(5, 30, 30), Msg(7, 1, 2) } };
		AdView.RandomList = new List<int> { 4 };
		App.MgrConfig._AppID = 7;
		GameObject item = Host.Prefab("AdItem");
		item.AddComponent<AdItem>()._Texture = item.AddComponent<UITexture>();
		Host.Build(() =>
		{
			m_Panel = new GameObject("Panel");
			m_Panel.AddComponent<UIPanel>();
			m_Panel.AddComponent<FixAdView>();
			m_View = m_Panel.AddComponent<AdView>();
			m_View._AdItem = item;
			m_View._AdSpace = Host.Prefab("AdSpace");
			m_View._BG = m_Panel.AddComponent<UITexture>();
			(m_Close = new GameObject("Close")).transform.parent = m_Panel.transform;
			(m_Move = new GameObject("MoveView")).transform.parent = m_Panel.transform;
			m_View._Close = m_Close;
			m_View._MoveView = m_Move;
		});
		// The tests read the layout and images only after these two frames have run.
		Host.RunFrames(2);
	}

	/// <summary>
	/// Yields the MoveView children in sibling order, which the layout asserts compare against.
	/// </summary>
	IEnumerable<Transform> Children() { return Enumerable.Range(0, m_Move.transform.childCount).Select(i => m_Move.transform.GetChild(i)); }

	[Fact]
	public void ListLaysOutTheStoreAppsWithSpacersAndClosesOnPress()
	{
		Show(0);

		// The alpha passed in as 0.1 comes back as 255, while the colour channels keep their
		// values.
		Assert.Equal(255, m_View._BG.color.a);
		Assert.Equal(0.4f, m_View._BG.color.g);
		Assert.Equal(new[] { "AdSpace", "AdItem", "AdSpace", "AdItem", "AdSpace", "AdItem", "AdSpace" },
			Children().Select(t => t.name.Replace("(Clone)", "")));
		// Spacers are 20 high and items are as high as their English image, each one centred. The
		// first spacer sits at -10, item 1 (200 high) at -10 - 10 - 100 = -120, and the next
		// spacer at -230. App 5's two entries (80 and 30 high) sit at -280 and -355.
		Assert.Equal(new float[] { -10, -120, -230, -280, -330, -355, -380 }, Children().Select(t => t.localPosition.y));
		// Each item shows its app's image once it has arrived; app 5's is missing, so a blank one.
		Assert.Equal(new[] { "1_en", "5_en.png", "5_en.png" }, m_Move.GetComponentsInChildren<AdItem>().Select(a => a._Texture.mainTexture.name));
		UIPanel panel = m_Panel.GetComponent<UIPanel>();
		Assert.Equal(new float[] { 0, -414, 2000, 708 }, new[] { panel.rectX, panel.rectY, panel.rectWidth, panel.rectHeight });

		UICamera.Press(m_Close);
		Host.RunFrames(1);
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(m_Panel == null);
		Assert.Equal(new[] { "button_press" }, Host.PlayedSounds);
	}

	/// <summary>
	/// Type 0 takes the list of the export type's store, while types 1 and 2 both take the random
	/// list. The first item sits at -20 minus half its height; for example, app 1 in Chinese is at
	/// -20 - 100 / 2 = -70.
	/// </summary>
	[Theory]
	[InlineData(ExportType.ApplePay, 0, SystemLanguage.ChineseSimplified, "1_cn", -70)]
	[InlineData(ExportType.GoogleFree, 0, SystemLanguage.English, "2_en", -21)]
	[InlineData(ExportType.AmazonFree, 0, SystemLanguage.English, "3_en", -21)]
	[InlineData(ExportType.ApplePay, 1, SystemLanguage.English, "4_en", -40)]
	[InlineData(ExportType.ApplePay, 2, SystemLanguage.ChineseSimplified, "4_cn", -50)]
	public void TypePicksTheListAndLanguageTheImageAndHeight(ExportType export, int type, SystemLanguage language, string firstImage, float firstY)
	{
		App.MgrConfig._ExportType = export;
		Application.systemLanguage = language;
		Show(type);

		AdItem first = m_Move.GetComponentInChildren<AdItem>();
		Assert.Equal(firstImage, first._Texture.mainTexture.name);
		Assert.Equal(firstY, first.transform.localPosition.y);
	}

	[Theory]
	[InlineData(768, 1024, -712.667f, 1305.333f)]
	[InlineData(1136, 640, -318.45f, 516.9f)]
	public void PanelClipsToTheScreenBelowTheTitleBar(int width, int height, float y, float h)
	{
		Screen.width = width;
		Screen.height = height;
		Show(0);

		UIPanel panel = m_Panel.GetComponent<UIPanel>();
		Assert.Equal(y, panel.rectY, 2);
		Assert.Equal(h, panel.rectHeight, 2);
	}
}
