/*
 * Drives a two-wheeled digging vehicle in 2D physics from touch input and from scripted steps.
 * Finger events set a controller state, and Update turns that state into a drive direction and
 * wheel physics settings. FixedUpdate turns the direction into wheel torque. Tapping a gem heap
 * starts an automatic approach: CollectionGemsEvent pushes the wheels until the car reaches a
 * target x, then freezes the car, moves the camera and hands off to the tool's DigEvent. A
 * separate player state chooses the driver animation, the engine and brake sounds and the exhaust
 * smoke. The shared fields _ControllerState, _state, isStartController and clickNumber decide
 * which touches are acted on.
 */
using UnityEngine;
using System.Collections;

public class DiggerMove : MonoBehaviour
{
	/// <summary>
	/// Who moves the car. NoneController holds the wheels locked, PlayerController follows the
	/// finger, and InertiaController coasts with drag. AnimatorController and SystemController are
	/// scripted phases in which OnFingerUp does nothing, and AnimatorController also blocks
	/// OnFingerDown.
	/// </summary>
	public enum ControllerStates
	{
		DefultController = 0,
		NoneController = 1,
		PlayerController = 2,
		AnimatorController = 3,
		InertiaController = 4,
		SystemController = 5,
	}
	/// <summary>
	/// Read each frame by PlayerStatesInfo to choose animation and audio. Handbrake and Happy also
	/// stop DiggerControllerInfo from forcing NormalDriving.
	/// </summary>
	public enum PlayerStates
	{
		None = 0,
		Idle = 1,
		NormalDriving = 2,
		Handbrake = 3,
		Mine = 4,
		Happy = 5,
	}
	[HideInInspector]
	public ControllerStates _ControllerState = ControllerStates.NoneController;
	[HideInInspector]
	public PlayerStates _state;

	public GameObject G_CarBody;
	public GameObject G_CarBodyCollider;
	public GameObject G_Centerofmass;
	public GameObject G_BigArm;
	public GameObject G_SmallArm;
	public GameObject G_GemsCollectionPos;

	public GameObject G_HandbrakeSmoke_Big;
	public GameObject G_HandbrakeSmoke_Small;

	public GameObject[] wheels;
	public GameObject[] toolsArray;

	[HideInInspector]
	public float[] wheelsRadius;
	[HideInInspector]
	public float dircation = 0;

	[HideInInspector]
	public bool isLeft = false;
	[HideInInspector]
	public bool isRight = false;
	[HideInInspector]
	public bool isHandable = false;

	private float speed;
	private float addSpeed = 10;
	private float currentSpeed;
	private float maxSpeed = 10;
	/// <summary>
	/// Overwritten per wheel in FixedUpdate, so after the loop it holds the last wheel's value; the
	/// thresholds here compare it in degrees per second.
	/// </summary>
	public float angularVelocity;

	[HideInInspector]
	public bool isUserController = true;
	[HideInInspector]
	public bool isStartController = false;
	[HideInInspector]
	public bool B_IsStartMove = false;
	[HideInInspector]
	public int playCount = 0;
	[HideInInspector]
	public int toolIndex = 1;

	[HideInInspector]
	public GameObject S_GemsCollider;

	private SmothFllowCar m_SmothFollow;
	private DigEvent m_DigEvent;
	private TestDigGemEvent m_DigGemEvent;

	private float F_DistanceX;
	/// <summary>
	/// How far short of the heap's x the car stops; CollectionGemsEvent sets it per heap type.
	/// </summary>
	private float F_Offest = 7.5f;
	private float _speed;
	/// <summary>
	/// Counts seconds of continuous contact on the body collider; the Exit handler resets it.
	/// </summary>
	private float F_TempStopTime = 0;
	private float F_StopTime = 5;

	public ParticleSystem[] PS_Smoke;

	private Animator PlayerAnimator;
	private AnimatorStateInfo currentState;

	/// <summary>
	/// Seconds of Idle before the open-mouth animation; each time that animation plays, it is
	/// rerolled to a whole number from 5 to 15.
	/// </summary>
	private float DelayTime = 5;

	private Vector2 m_carScreenPos = Vector2.zero;
	private Vector2 m_fingerPos = Vector2.zero;

	private GameObject G_Tools;
	private GameObject centerPoint;
	private GameObject G_OnClickGemsParent;

	/// <summary>
	/// Bounds on centerPoint's local y minus a wheel's local y, checked in Update.
	/// </summary>
	public float upOffest;
	public float downOffest;
	private float offest;

	public static bool isTriggerAni = false;
	private float Temptime = 0;
	private Vector3 v3_GemsPos = Vector3.zero;

	private float F_CarSpeed;//小车速度 
	private float F_AudioValue;//音量控制

	private GameObject m_BackButton;
	private GameObject m_Home;
	private Collider2D m_BackButtonCo;

	#region 监听注册和注销
	private void OnEnable()
	{
		// Subscribing in OnEnable and removing in OnDisable keeps a disabled object from reacting
		// to touches, and keeps handlers from stacking when the object is re-enabled.
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
	}
	private void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}
	#endregion

	private void Start()
	{
		Init();

		// After more than 5 s of continuous contact, the body is lifted 2 units and set upright,
		// and the timer restarts.
		Collider2DEvent.Get(G_CarBodyCollider).Event_ColliderStay2D += (GameObject go, Collision2D other) =>
		{
			F_TempStopTime += Time.deltaTime;
			if (F_TempStopTime > F_StopTime)
			{
				F_TempStopTime = 0;

				G_CarBody.transform.position = new Vector3(G_CarBody.transform.position.x, G_CarBody.transform.position.y + 2, G_CarBody.transform.position.z);
				G_CarBody.transform.localRotation = Quaternion.identity;
			}
		};
		Collider2DEvent.Get(G_CarBodyCollider).Event_ColliderExit2D += (GameObject go, Collision2D other) =>
		{
			F_TempStopTime = 0;
		};
	}

	/// <summary>
	/// Caches scene objects by name. GameObject.Find returns null when no object has that name, and
	/// the GetComponent calls that follow then throw.
	/// </summary>
	private void Init()
	{
		dircation = 0;
		isLeft = false;
		isRight = false;
		currentSpeed = 0;
		m_SmothFollow = Camera.main.GetComponent<SmothFllowCar>();
		PlayerAnimator = GameObject.Find("Player_Animator").GetComponent<Animator>();
		m_BackButton = GameObject.Find("BackButton");
		m_Home = GameObject.Find("Home");
		m_BackButtonCo = m_BackButton.GetComponent<Collider2D>();
		
		centerPoint = GameObject.Find("CenterPoint");

		// centerOfMass is in the body's local space, so the marker's localPosition matches only
		// when the marker is a direct child of the car body.
		G_CarBody.rigidbody2D.centerOfMass = G_Centerofmass.transform.localPosition;

		wheelsRadius = new float[wheels.Length];
		for (int i = 0; i < wheels.Length; i++)
		{
			wheelsRadius[i] = wheels[i].GetComponent<CircleCollider2D>().radius;
		}
		// toolIndex defaults to 1, so toolsArray needs at least two entries unless the index is
		// changed first.
		G_Tools = toolsArray[toolIndex];
		G_Tools.SetActive(true);

		_ControllerState = ControllerStates.NoneController;
		isStartController = false;

		// A zero scale hides the back button, and disabling its collider stops it from being
		// tapped until an approach reaches its heap.
		m_BackButton.transform.localScale = new Vector3(0, 0, 0);
		m_BackButtonCo.enabled = false;
	}

	private void Update()
	{
		// Each wheel that meets a case adds 0.01 units per frame. If both wheels satisfy the first
		// case, the body rises 0.02 that frame.
		for (int i = 0; i < wheels.Length; i++)
		{
			offest = centerPoint.transform.localPosition.y - wheels[i].transform.localPosition.y;
			//car荡出屏幕外的处理
			if (offest <= upOffest)
			{
				G_CarBody.transform.localPosition = new Vector3(G_CarBody.transform.localPosition.x, G_CarBody.transform.localPosition.y + 0.01f, G_CarBody.transform.localPosition.z);
				//car掉在地面上的处理

			}
			else if (offest >= downOffest)
			{
				wheels[i].transform.localPosition = new Vector3(wheels[i].transform.localPosition.x, wheels[i].transform.localPosition.y + 0.01f, wheels[i].transform.localPosition.z);
			}

		}
		// PlayerStatesInfo runs before DiggerControllerInfo, so a state set by the controller
		// shows in animation on the next frame.
		CarBodyOverturnEvent();
		PlayerStatesInfo();
		DiggerControllerInfo();
		CarHandbrake();
	}

	private void LateUpdate()
	{
		// Smoke follows horizontal velocity. While driving forward at speed 2, size is 1 + 2 * 0.5
		// = 2 and emission is 3 + 2 = 5. Speeds between -0.5 and 0.5 leave the settings unchanged.
		// gravityModifier is set only in the Idle and reverse cases.
		_speed = G_CarBody.rigidbody2D.velocity.x;
		for (int i = 0; i < PS_Smoke.Length; i++)
		{
			if (_state == PlayerStates.Idle)
			{
				PS_Smoke[i].gravityModifier = -0.05f;
				PS_Smoke[i].startSize = 1.5f;
				PS_Smoke[i].startSpeed = 1.5f;
				PS_Smoke[i].startLifetime = 2f;
				PS_Smoke[i].emissionRate = 5;
			}
			else if (_state == PlayerStates.NormalDriving && FingerGestures.Touches.Count > 0)
			{
				if (_speed > 0.5f && _speed < 3)
				{
					PS_Smoke[i].startSize = 1f + (_speed * 0.5f);
					PS_Smoke[i].startSpeed = 2;
					PS_Smoke[i].startLifetime = 1f;
					PS_Smoke[i].emissionRate = 3f + _speed;
				}
				if (_speed >= 3)
				{
					PS_Smoke[i].startSize = 3f;
					PS_Smoke[i].startSpeed = 2;
					PS_Smoke[i].startLifetime = 1f;
					PS_Smoke[i].emissionRate = 10;
				}
				if (_speed <= -0.5f)
				{
					PS_Smoke[i].gravityModifier = -0.2f;
					PS_Smoke[i].startSize = 3;
					PS_Smoke[i].startSpeed = 1.5f;
					PS_Smoke[i].startLifetime = 1.2f;
					PS_Smoke[i].emissionRate = 5;
				}
			}
		}

	}

	#region 挖宝控制

	public void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// The car's screen position is captured once per press; DiggerControllerInfo compares its
		// x with the press x, so the direction stays fixed for that press.
		m_carScreenPos = Camera.main.WorldToScreenPoint(G_CarBody.transform.position);
		m_fingerPos = fingerPos;

		// Presses are ignored until IE_Delay or a cancelled approach sets isStartController.
		if (isStartController)
		{
			if (UICamera.hoveredObject.tag == "Prop" ||
				_ControllerState == DiggerMove.ControllerStates.AnimatorController)
			{
				return;
			}
			if (_state == PlayerStates.Happy)
			{
				return;
			}
			// clickNumber is 1 until a heap is chosen. It is bumped here and in each
			// CollectionGemsEvent step, and this class resets it to 1 only when an approach is
			// cancelled.
			if (UICamera.hoveredObject.tag == "GemHeap" && clickNumber == 1)
			{
				//点击宝石开始执行的事件
				S_GemsCollider = UICamera.hoveredObject;
				m_DigGemEvent = S_GemsCollider.GetComponent<TestDigGemEvent>();
				G_OnClickGemsParent = UICamera.hoveredObject.transform.parent.gameObject;
				v3_GemsPos = S_GemsCollider.transform.position;
				m_DigGemEvent._GlodAni.Play("Empty");
				App.MgrAudio.Play("touch_rocks");
				iTween.scaleTo(G_OnClickGemsParent, 0.3f, 0f, new Vector3(1.2f, 1.2f, 1.2f));
				iTween.scaleTo(G_OnClickGemsParent, 0.3f, 0.3f, new Vector3(1f, 1f, 1f));
				StartCoroutine(IE_OnClickGem());

				// Hands off to the scripted approach. AnimatorController blocks further presses
				// and releases, B_IsStartMove starts CollectionGemsEvent, and Home is hidden.
				G_CarBody.rigidbody2D.isKinematic = false;
				_ControllerState = ControllerStates.AnimatorController;
				_state = PlayerStates.Handbrake;
				m_Home.SetActive(false);
				m_Home.GetComponent<Collider2D>().enabled = false;
				B_IsStartMove = true;
				clickNumber++;
				isStartController = false;
			}
			else
			{
				// Any other press enables smoke and gives control to the player; the direction is
				// chosen in the next Update.
				for (int i = 0; i < PS_Smoke.Length; i++)
				{
					PS_Smoke[i].enableEmission = true;
				}
				G_CarBody.rigidbody2D.isKinematic = false;
				_ControllerState = ControllerStates.PlayerController;
			}
		}
	}
	public void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (_ControllerState == ControllerStates.SystemController || _ControllerState == ControllerStates.AnimatorController)
		{
			return;
		}
		// Releasing stops driving and switches to coasting. If FingerGestures still reports
		// exactly one touch, that touch is fed back through OnFingerDown so driving continues
		// toward it.
		if (_ControllerState == ControllerStates.PlayerController)
		{
			dircation = 0;
			_state = PlayerStates.Idle;
			isHandable = false;
			_ControllerState = ControllerStates.InertiaController;

			if (FingerGestures.Touches.Count == 1)
			{
				OnFingerDown(0, FingerGestures.Touches[0].Position);
			}
		}
	}
	private void FixedUpdate()
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			angularVelocity = wheels[i].rigidbody2D.angularVelocity;
		}

		// LimitSpeed uses the currentSpeed computed in the previous step, because
		// CalculateVelocity runs after it.
		CollectionGemsEvent();
		LimitSpeed();
		CalculateVelocity();
	}

	/// <summary>
	/// 手刹.
	/// </summary>
	private void CarHandbrake()
	{
		// isHandable is set only when the player reverses direction. A reversal while the wheels
		// spin faster than 300 deg/s becomes a handbrake skid, which StartHandbrake ends after 0.8
		// s. A slower reversal just clears the flag.
		if (isHandable && !wheels[0].GetComponent<WheelsCollder2DEvent>().isOpen)
		{
			if (angularVelocity > 300 || angularVelocity < -300)
			{
				_state = PlayerStates.Handbrake;
				// Facing right plays both big and small smoke children 0 and 1; facing left plays
				// only the big ones. Each smoke object needs at least two children.
				if (isRight)
				{
					for (int j = 0; j < 2; j++)
					{
						G_HandbrakeSmoke_Big.transform.GetChild(j).GetComponent<Animator>().Play("SmokeAni");
						G_HandbrakeSmoke_Small.transform.GetChild(j).GetComponent<Animator>().Play("SmokeAni");
					}
				}
				if (isLeft)
				{
					for (int j = 0; j < 2; j++)
					{
						G_HandbrakeSmoke_Big.transform.GetChild(j).GetComponent<Animator>().Play("SmokeAni");
					}
				}

				// This runs every Update while the condition holds, so one StartHandbrake
				// coroutine starts per frame until isHandable is cleared or the spin drops.
				StartCoroutine(StartHandbrake());


			}
			else
			{
				isHandable = false;
			}
		}
		else
		{
			// CarHandbrake runs last in Update, so this branch overrides the fixedAngle = true set
			// earlier in the same frame by the NoneController case.
			isHandable = false;
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].rigidbody2D.fixedAngle = false;
				wheels[i].rigidbody2D.angularDrag = 0.5f;
			}
		}
	}

	/// <summary>
	/// 控制小车滑行.
	/// </summary>
	private void LimitSpeed()
	{
		// Below 350 deg/s the wheels get torque -2 * (currentSpeed / radius) * 20. For
		// currentSpeed 10 and radius 0.5, that is -800. Faster than that, angular drag 5 brakes
		// them.
		if (angularVelocity < 350 && angularVelocity > -350)
		{
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].rigidbody2D.AddTorque(-2 * (currentSpeed / wheelsRadius[i]) * 20f);
				wheels[i].rigidbody2D.angularDrag = 0.05f;
			}
		}
		else
		{
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].rigidbody2D.angularDrag = 5;
			}
		}

	}

	/// <summary>
	/// 计算小车移动父类.
	/// </summary>
	private void CalculateVelocity()
	{
		// The fixedDeltaTime factor offsets the timestep. At 0.02, speed is 10 * 1 * 0.02 * 100 =
		// 20, which clamps to 10, so any timestep of 0.01 or more gives ±10.
		speed = addSpeed * dircation * Time.fixedDeltaTime * 100f;
		currentSpeed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);
	}


	/// <summary>
	/// car翻车事件.
	/// </summary>
	private void CarBodyOverturnEvent()
	{
		// eulerAngles.z lies in [0, 360). A tilt strictly between 60 and 150 snaps to 60, and one
		// strictly between 250 and 300 snaps to 300 (-60). A tilt from 150 to 250 is left alone.
		if (G_CarBody.transform.localRotation.eulerAngles.z > 60)
		{
			if (G_CarBody.transform.localRotation.eulerAngles.z < 150)
			{
				G_CarBody.transform.localRotation = Quaternion.Euler(0, 0, 60);
			}
		}
		if (G_CarBody.transform.localRotation.eulerAngles.z < 300)
		{
			if (G_CarBody.transform.localRotation.eulerAngles.z > 250)
			{
				G_CarBody.transform.localRotation = Quaternion.Euler(0, 0, 300);
			}
		}
	}

	/// <summary>
	/// 挖宝车状态，更改播放动画.
	/// </summary>
	private void PlayerStatesInfo()
	{
		switch (_state)
		{
			case PlayerStates.None:
				break;
			case PlayerStates.Idle:
				CarDrivingAudioChange(1);

				if (Temptime > DelayTime)
				{
					PlayerAnimator.Play("Player_OpenMouth");
					// The integer Random.Range excludes its maximum, so index is 0 or 1.
					int index = Random.Range(0, 2);
					if (index == 0)
					{
						App.MgrAudio.Play("heheng_1");
					}
					else if (index == 1)
					{
						App.MgrAudio.Play("heheng_2");
					}
					DelayTime = Random.Range(5, 16);
					Temptime = 0;
				}
				else
				{
					Temptime += Time.deltaTime;
					// While the open-mouth clip is current, the idle posture is not replayed, so
					// the clip can finish.
					currentState = PlayerAnimator.GetCurrentAnimatorStateInfo(0);
					if (currentState.IsName("Player_OpenMouth"))
					{
						return;
					}
					PlayerAnimator.Play("Player_PostureIdle");
				}
				break;
			case PlayerStates.NormalDriving:
				Temptime = 0;
				CarDrivingAudioChange(1);

				currentState = PlayerAnimator.GetCurrentAnimatorStateInfo(0);
				if (currentState.IsName("Player_Happy01"))
				{
					return;
				}
				PlayerAnimator.Play("Player_NormalDriving02");

				break;
			case PlayerStates.Mine:
				Temptime = 0;
				CarDrivingAudioChange(1);
				PlayerAnimator.Play("Player_Mine01");
				break;
			case PlayerStates.Handbrake:
				Temptime = 0;
				for (int i = 0; i < wheels.Length; i++)
				{
					// Locking rotation makes the wheels skid.
					wheels[i].rigidbody2D.fixedAngle = true;
				}
				CarDrivingAudioChange(2);
				PlayerAnimator.Play("Player_Handbrake");
				break;
			case PlayerStates.Happy:
				Temptime = 0;
				CarDrivingAudioChange(1);
				PlayerAnimator.Play("Player_Happy01");
				break;
		}
	}

	/// <summary>
	/// 改变car声音
	/// </summary>
	/// <param name="n"> 1:引擎声   2:刹车声  3：关闭  4:启动  </param>
	public void CarDrivingAudioChange(int n)
	{
		switch (n)
		{
			case 1:
				// Volume follows wheel spin. For 150 deg/s, 150 / 300 = 0.5. For 60 deg/s, 0.2 is
				// raised to the 0.4 floor.
				F_CarSpeed = Mathf.Clamp(Mathf.Abs(angularVelocity), 0, 300);
				F_AudioValue = Mathf.Clamp((F_CarSpeed / 300), 0.4f, 1);
				App.MgrAudio.Play("engine_loop_low").volume = F_AudioValue;
				if (App.MgrAudio.IsPlaying("digger_brakes"))
				{
					App.MgrAudio.Stop("digger_brakes");
					App.MgrAudio.Play("engine_loop_low", true);
				}
				else if (App.MgrAudio.IsPlaying("engine_start"))
				{
					App.MgrAudio.Stop("engine_start");
					App.MgrAudio.Play("engine_loop_low", true);
				}
				else
				{
					App.MgrAudio.Play("engine_loop_low", true);
				}
				break;
			case 2:
				// The brake sound plays only when the engine loop or the start clip was playing.
				if (App.MgrAudio.IsPlaying("engine_loop_low"))
				{
					App.MgrAudio.Stop("engine_loop_low");
					App.MgrAudio.Play("digger_brakes");
				}
				else if (App.MgrAudio.IsPlaying("engine_start"))
				{
					App.MgrAudio.Stop("engine_start");
					App.MgrAudio.Play("digger_brakes");
				}
				break;
			case 3:
				if (App.MgrAudio.IsPlaying("engine_loop_low"))
				{
					App.MgrAudio.Stop("engine_loop_low");
					App.MgrAudio.Play("engine_stop");
				}
				else
				{
					App.MgrAudio.Play("engine_stop");
				}
				for (int i = 0; i < PS_Smoke.Length; i++)
				{
					PS_Smoke[i].enableEmission = false;
				}
				_state = PlayerStates.None;
				break;
			case 4:
				App.MgrAudio.Play("engine_start");
				for (int i = 0; i < PS_Smoke.Length; i++)
				{
					PS_Smoke[i].enableEmission = true;
				}
				// The body stays kinematic for the 0.8 s start-up, then IE_Delay releases it and
				// enables touch control.
				G_CarBody.rigidbody2D.isKinematic = true;
				StartCoroutine(IE_Delay());
				break;
		}

	}

	IEnumerator IE_Delay()
	{
		yield return new WaitForSeconds(0.8f);

		G_CarBody.rigidbody2D.isKinematic = false;
		_ControllerState = ControllerStates.NoneController;
		isStartController = true;
		_state = PlayerStates.Idle;
		// A finger held through start-up starts driving without a new press.
		if (FingerGestures.Touches.Count == 1)
		{
			OnFingerDown(0, FingerGestures.Touches[0].Position);
		}
	}


	//挖宝石动作
	[HideInInspector]
	public int clickNumber = 1;

	//收集宝石
	private void CollectionGemsEvent()
	{
		if (B_IsStartMove)
		{
			// Incremented on each physics step of the approach, which keeps clickNumber above 1 so
			// heap taps are refused.
			clickNumber++;
			if (G_CarBody.rigidbody2D.isKinematic)
			{
				G_CarBody.rigidbody2D.isKinematic = false;
			}
			_state = PlayerStates.NormalDriving;
			// Down heaps stop 5.5 units short and Up heaps 5.8. For that one car body, the offsets
			// rise to 7 and 7.3 when the big arm is more than 0.5 below the heap.
			if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Down)
			{
				if (App.MgrData.C_SaveCarInfo.carBodyName == "车5")
				{
					if (G_BigArm.transform.position.y - v3_GemsPos.y < -0.5f)
					{
						F_Offest = 7f;
					}
					else
					{
						F_Offest = 5.5f;
					}
				}
				else
				{
					F_Offest = 5.5f;
				}
			}
			else if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Up)
			{
				if (App.MgrData.C_SaveCarInfo.carBodyName == "车5")
				{
					if (G_BigArm.transform.position.y - v3_GemsPos.y < -0.5f)
					{
						F_Offest = 7.3f;
					}
					else
					{
						F_Offest = 5.8f;
					}
				}
				else
				{
					F_Offest = 5.8f;
				}
			}
			// Example: heap x 20, offset 5.5 and car x 14.4 give |20 - 14.4 - 5.5| = 0.1. That is
			// within 0.2, so the car arrives.
			F_DistanceX = Mathf.Abs(v3_GemsPos.x - G_CarBody.transform.position.x - F_Offest);

			// If the heap is 5 or more units away vertically, the car cannot reach it. The trip is
			// cancelled, the heap goes back to its animation, and Home is shown again; the car and Home
			// take touches again at once.
			float distanceY = Mathf.Abs(v3_GemsPos.y - G_CarBody.transform.position.y);
			if (distanceY >= 5)
			{
				B_IsStartMove = false;
				_ControllerState = ControllerStates.InertiaController;
				_state = PlayerStates.Idle;
				clickNumber = 1;
				isStartController = true;
				m_DigGemEvent._GlodAni.Play("GemAnimation");

				m_Home.SetActive(true);
				m_Home.GetComponent<Collider2D>().enabled = true;
				m_Home.GetComponent<Home>().ShowLock();
				TweenScale.Begin(m_BackButton, 0.3f, new Vector3(0, 0, 0));
				m_BackButtonCo.enabled = false;
			}
			else
			{
				// Torque points toward the target x. For radius 0.5, ±4 * (20 / 0.5) * 10 = ±1600.
				// Above 300 deg/s, angular drag 5 is applied instead.
				if (G_CarBody.transform.position.x < v3_GemsPos.x - F_Offest)
				{
					if (angularVelocity < 300 && angularVelocity > -300)
					{
						for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].rigidbody2D.fixedAngle = false;
							wheels[i].rigidbody2D.drag = 0.0f;
							wheels[i].rigidbody2D.AddTorque(-4 * (20f / wheelsRadius[i]) * 10);
						}
					}
					else
					{
						for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].rigidbody2D.angularDrag = 5;
						}
					}
				}
				else
				{
					if (angularVelocity < 300 && angularVelocity > -300)
					{
						for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].rigidbody2D.fixedAngle = false;
							wheels[i].rigidbody2D.drag = 0.0f;
							wheels[i].rigidbody2D.AddTorque(4 * (20f / wheelsRadius[i]) * 10);
						}
					}
					else
					{
						for (int i = 0; i < wheels.Length; i++)
						{
							wheels[i].rigidbody2D.angularDrag = 5;
						}
					}

				}

				if (F_DistanceX <= 0.2f)
				{
					// Takes the first object tagged Tools; if there is none, GetComponent throws.
					m_DigEvent = GameObject.FindGameObjectWithTag("Tools").GetComponent<DigEvent>();
					// Freezes the car and wheels, moves the camera to the tool at z -8, and shows
					// the back button. IE_ChangeCameraVision then starts the dig, and clearing
					// B_IsStartMove ends the approach.
					_ControllerState = ControllerStates.SystemController;
					_state = PlayerStates.Idle;

					m_DigEvent.OpenHJ();
					G_CarBody.rigidbody2D.isKinematic = true;
					for (int i = 0; i < wheels.Length; i++)
					{
						wheels[i].rigidbody2D.fixedAngle = true;
					}
					m_SmothFollow.isOpenControllerCamera = false;
					TweenPosition.Begin(Camera.main.gameObject, 0.5f, new Vector3(m_DigEvent.transform.position.x, m_DigEvent.transform.position.y, -8));
					TweenScale.Begin(m_BackButton, 0.3f, new Vector3(1, 1, 1));
					App.MgrTool.TweenShake(m_BackButton, 0.3f);
					StartCoroutine(IE_ChangeCameraVision());
					B_IsStartMove = false;
				}
			}
		}
	}

	/// <summary>
	/// Waits 0.5 s after the tap, then calls OpenIsKinematic on the chosen heap.
	/// </summary>
	private IEnumerator IE_OnClickGem()
	{
		yield return new WaitForSeconds(0.5f);
		m_DigGemEvent.OpenIsKinematic();
	}

	/// <summary>
	/// Runs the dig after arrival. It disables the heap collider, aims the tool at the heap, tilts
	/// it, releases its physics, sets the start pose for the heap type and lifts. One second later
	/// the car returns to Idle.
	/// </summary>
	private IEnumerator IE_ChangeCameraVision()
	{
		yield return new WaitForSeconds(0.5f);
		m_DigGemEvent._GemHeapCo.enabled = false;
		m_DigEvent._Target = G_OnClickGemsParent.transform;
		_state = PlayerStates.Mine;

		// The tool's starting tilt depends on the tool type and the heap type. For a Down heap
		// Tools01 turns 30 degrees and any other tool not at all; for an Up heap every tool turns 60.
		if (m_DigEvent._Type == DigEvent.ToolsType.Tools01)
		{
			if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Down)
			{
				iTween.rotateAdd(m_DigEvent.gameObject, 0.5f, 0f, new Vector3(0, 0, 30));
			}
			else if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Up)
			{
				iTween.rotateAdd(m_DigEvent.gameObject, 0.5f, 0f, new Vector3(0, 0, 60));
			}
		}
		else if (m_DigEvent._Type != DigEvent.ToolsType.Tools01)
		{
			if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Up)
			{
				iTween.rotateAdd(m_DigEvent.gameObject, 0.5f, 0f, new Vector3(0, 0, 60));
			}
		}

		m_DigEvent.gameObject.rigidbody2D.isKinematic = false;
		// Blocks driving presses during the dig, while the back button becomes tappable.
		isStartController = false;
		m_BackButtonCo.enabled = true;
		yield return new WaitForSeconds(0.2f);
		if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Down)
		{
			m_DigEvent._TempPos = m_DigEvent._DigStartPosDown;
		}
		else if (m_DigGemEvent._Type == TestDigGemEvent.GlodType.Up)
		{
			m_DigEvent._TempPos = m_DigEvent._DigStartPosUp;
		}
		m_DigEvent._LiftUp = true;
		App.MgrAudio.Play("digger_done");
		yield return new WaitForSeconds(1);
		_state = PlayerStates.Idle;
	}

	/// <summary>
	/// 小车控制状态.提示：第一次点击开始的时候开始系统控制，起步瞬间状态变为玩家控制
	/// </summary>
	private void DiggerControllerInfo()
	{
		switch (_ControllerState)
		{
			case ControllerStates.DefultController:
				break;
			case ControllerStates.NoneController:
				// Holds the wheels locked with no drive each frame until control is granted.
				dircation = 0;
				for (int i = 0; i < wheels.Length; i++)
				{
					wheels[i].rigidbody2D.fixedAngle = true;
					wheels[i].rigidbody2D.drag = 0;
				}
				break;
			case ControllerStates.InertiaController:
				// Coasting: no drive, with drag 2 on the wheels.
				dircation = 0;
				for (int i = 0; i < wheels.Length; i++)
				{
					wheels[i].rigidbody2D.fixedAngle = false;
					wheels[i].rigidbody2D.angularDrag = 2f;
					wheels[i].rigidbody2D.drag = 2f;
				}
				break;
			case ControllerStates.AnimatorController:
				break;
			case ControllerStates.SystemController:
				break;
			case ControllerStates.PlayerController:
				// Handbrake and Happy keep their animation until they end, so they are not
				// replaced by NormalDriving.
				if (_state == PlayerStates.Handbrake)
				{
					return;
				}
				if (_state == PlayerStates.Happy)
				{
					return;
				}
				_state = PlayerStates.NormalDriving;
				for (int i = 0; i < wheels.Length; i++)
				{
					wheels[i].rigidbody2D.fixedAngle = false;
					wheels[i].rigidbody2D.angularDrag = 0.05f;
					wheels[i].rigidbody2D.drag = 0f;
				}
				// Example: car at screen x 400 and finger at 200 give dircation -1. If the
				// previous press went right, isHandable is raised.
				if (m_carScreenPos.x > m_fingerPos.x)
				{
					if (isRight)
						isHandable = true;
					dircation = -1;
					isLeft = true;
					isRight = false;
				}
				else
				{
					if (isLeft)
						isHandable = true;
					dircation = 1;
					isLeft = false;
					isRight = true;
				}
				break;
		}
	}


	/// <summary>
	/// Ends a skid after 0.8 s by clearing the flag and returning to Idle.
	/// </summary>
	private IEnumerator StartHandbrake()
	{
		yield return new WaitForSeconds(0.8f);
		isHandable = false;
		_state = PlayerStates.Idle;
	}
	#endregion
}
