/*
 * Tests how paid parts lock and unlock in the assembly scene. Each test sets the edition through
 * ExportType and builds an AssemblyScene. DropPaid waits for the belt and drops the paid part,
 * which opens UnlockView when the edition locks it. Get, Restore and Close are then clicked on the
 * view. PassGate answers the parent sum gate when kid lock or a free edition asks for it.
 * SceneTakesTouches reads the main camera's UICamera, which the tests expect to be off while the
 * view is open and back on after it closes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Paid parts are locked in the free and Apple editions; the unlock view goes to the store
// stand-in, which answers unpaid unless the test itself answers paid.
public class UnlockTests : GameTest
{
	/// <summary>
	/// The tint expected on locked wheels.
	/// </summary>
	static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

	// The scene with Pay parts, the body on the belt and the player's drop of it (or of the left
	// wheel, after a free body) on its socket.
	static AssemblyScene DropPaid(ExportType type, bool wheel = false)
	{
		App.MgrConfig._ExportType = type;
		AssemblyScene s = new AssemblyScene(true);
		// 2.1 s lets the belt bring the parts in before the drop.
		Host.Run(2.1f);
		if (wheel)
		{
			s.Body.GetComponent<MenusBodyDragEvent>().bodyPayState = MenusBodyDragEvent.BodyPayState.Free;
			s.Drop(s.Body, s.Select);
			Host.Run(3.6f);
		}
		s.Drop(wheel ? s.WheelA : s.Body, wheel ? s.LeftWheel : s.Select);
		return s;
	}

	static UnlockView View { get { return Object.FindObjectOfType<UnlockView>(); } }
	static bool SceneTakesTouches { get { return Camera.main.GetComponent<UICamera>().enabled; } }

	// The parent gate: the player releases the answer that is the sum.
	static void PassGate()
	{
		Host.RunFrames(1);
		NumLockView gate = Object.FindObjectOfType<NumLockView>();
		// The answer is picked by matching label text, so First throws when no answer shows the
		// sum.
		string sum = (int.Parse(gate._AddNum1.text) + int.Parse(gate._AddNum2.text)).ToString();
		GameObject answer = gate._Anses.First(a => a.GetComponent<UILabel>().text == sum);
		UICamera.Press(answer);
		UICamera.Release(answer);
		Host.Run(0.6f);
	}

	// One edition of each case group that LockState, MS_Select and MS_Assembly tell apart: edition, unlocked, locked.
	public static readonly TheoryData<ExportType, bool, bool> Editions = new TheoryData<ExportType, bool, bool>
	{
		{ ExportType.GoogleFree, false, true }, { ExportType.ApplePay, true, false }, { ExportType.AmazonPaid, false, false },
	};

	[Theory]
	[MemberData(nameof(Editions))]
	public void LockStateGreysALockedWheelAndItsPairOrClearsIt(ExportType type, bool unlocked, bool grey)
	{
		App.MgrConfig._ExportType = type;
		App.MgrData._Unlock = unlocked;
		GameObject[] wheels = new GameObject[3];
		GameObject icon = null;
		Host.Build(() =>
		{
			GameObject parent = new GameObject("轮1组");
			for (int i = 0; i < 3; i++)
			{
				wheels[i] = new GameObject("轮1");
				wheels[i].transform.parent = parent.transform;
				// Wheels start with the tint opposite to the expected one, so the check proves
				// LockState changed all three, siblings included.
				wheels[i].AddComponent<SpriteRenderer>().color = grey ? Color.white : Grey;
			}
			wheels[2].tag = "Wheel";
			icon = new GameObject("Lock");
			// The icon also starts in the opposite state.
			icon.SetActive(!grey);
			wheels[2].AddComponent<LockState>()._lock = icon;
		});
		Host.RunFrames(1);
		Assert.Equal(grey, icon.activeSelf);
		Assert.All(wheels, p => Assert.Equal(grey ? Grey : Color.white, p.GetComponent<SpriteRenderer>().color));
	}

	[Theory]
	[InlineData(ExportType.AmazonFree, true)]
	[InlineData(ExportType.GooglePaid, false)]
	public void APayPartOpensTheUnlockViewUnlessTheEditionIsPaid(ExportType type, bool opens)
	{
		DropPaid(type);
		Assert.Equal(opens, View != null);
		Assert.Equal(!opens, SceneTakesTouches);
		// The body name is saved only when the part was fitted. While the view is open it stays
		// null.
		Assert.Equal(opens ? null : "车1", App.MgrData.C_SaveCarInfo.carBodyName);
	}

	[Theory]
	[InlineData(false, "Get")]
	[InlineData(false, "Restore")]
	[InlineData(true, "Get")]
	[InlineData(true, "Restore")]
	public void AppleGetAndRestoreReachTheStoreWhichAnswersUnpaid(bool kidLock, string button)
	{
		AssemblyScene s = DropPaid(ExportType.ApplePay);
		View._UseKidLock = kidLock;
		UICamera.Click(button == "Get" ? View._Get : View._Restore);
		// With kid lock on, Get and Restore first open the number gate.
		Assert.Equal(kidLock, Object.FindObjectOfType<NumLockView>() != null);
		if (kidLock) PassGate();
		Host.Run(1);
		// The store answers unpaid, so the wait indicator hides, nothing unlocks, the lock icon
		// stays, and no body is saved.
		Assert.False(View._Waite.activeSelf);
		Assert.False(App.MgrData._Unlock);
		Assert.True(s.Body.transform.Find("Lock").gameObject.activeSelf);
		Assert.Null(App.MgrData.C_SaveCarInfo.carBodyName);
	}

	[Theory]
	[InlineData(ExportType.GoogleFree)]
	[InlineData(ExportType.AmazonFree)]
	public void FreeEditionsOpenTheStorePageBehindTheGateAndRestoreIsLater(ExportType type)
	{
		AssemblyScene s = DropPaid(type);
		UICamera.Click(View._Get);
		// No URL opens before the gate is passed.
		Assert.Empty(Host.OpenedURLs);
		PassGate();
		// Exactly one URL opens: the Google or the Amazon store URL, by edition.
		Assert.Equal(type == ExportType.GoogleFree ? App.MgrConfig._StoreUrlGoogle : App.MgrConfig._StoreUrlAmazon, Host.OpenedURLs.Single());
		UICamera.Click(View._Restore);
		Host.Run(1);
		Assert.Null(View);
		// Restore in a free edition closes the view, sends the body back to (0, -3, 0) and gives
		// touches back to the scene.
		Assert.Equal(new Vector3(0, -3, 0), s.Body.transform.localPosition);
		Assert.True(SceneTakesTouches);
	}

	[Theory]
	[InlineData(UnlockView.CloseMode.CloseView)]
	[InlineData(UnlockView.CloseMode.ReturnTitle)]
	public void CloseGivesTheSceneItsTouchesBackAndCancelsOrReturnsToTitle(UnlockView.CloseMode mode)
	{
		AssemblyScene s = mode == UnlockView.CloseMode.CloseView ? DropPaid(ExportType.ApplePay) : new AssemblyScene(true);
		if (mode == UnlockView.CloseMode.ReturnTitle)
		{
			// The ReturnTitle view is opened directly, with null arguments.
			App.MgrPrefab.CreateUnlockView(null, mode, null);
			Host.RunFrames(1);
		}
		UICamera.Click(View._Close);
		Assert.True(SceneTakesTouches);
		Host.Run(1);
		Assert.Null(View);
		// ReturnTitle loads only the "Title" level. CloseView sends the body back to (0, -3, 0).
		if (mode == UnlockView.CloseMode.ReturnTitle) Assert.Equal(new[] { "Title" }, Host.LoadedLevels);
		else Assert.Equal(new Vector3(0, -3, 0), s.Body.transform.localPosition);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnlyThePaidAnswerUnlocksEveryPartAndFitsTheDroppedOne(bool wheel)
	{
		AssemblyScene s = DropPaid(ExportType.ApplePay, wheel);
		UICamera.Click(View._Get);
		AppStore.AnswerPaid(UnlockView.ProductID);
		Host.Run(1);
		// A paid answer saves the unlock as 1 under "Unlock" and hides every lock icon on the
		// conveyor.
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
		Assert.All(s.Conveyor.GetComponentsInChildren<LockState>(), l => Assert.False(l._lock.activeSelf));
		// The dropped part is fitted: the left wheel shows "轮1", or the body name "车1" is saved.
		if (wheel) Assert.Equal("轮1", s.LeftWheel.GetComponent<SpriteRenderer>().sprite.name);
		else Assert.Equal("车1", App.MgrData.C_SaveCarInfo.carBodyName);
	}
}
