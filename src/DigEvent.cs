/*
 * Drives a digger tool that follows the player's finger, plays its dig animation and sound while
 * it touches gems, and returns it to a rest pose. Finger down and drag events turn the pointer
 * into a world point, clamp it to a box around _Target, and set m_Limit so FixedUpdate steers the
 * tool there. Finger up clears the dig flags. RecoverBoom, started by the back button, takes
 * control from the player, moves the camera and runs IE_BackOriginPos, which either snaps the tool
 * to _OriginPos or lets FixedUpdate carry it there. Both paths end in IE_BackOriginAfter, which
 * locks the arm joints and returns control to DiggerMove.
 */
using UnityEngine;
using System.Collections;

public class DigEvent : MonoBehaviour {
	[HideInInspector]
	public Animator _ToolsAni;
	[HideInInspector]
	public Transform _TempPos;
	[HideInInspector]
	public bool _DigGems;
	[HideInInspector]
	public bool _LiftUp;
	[HideInInspector]
	public bool _Drag;
	public Transform _OriginPos;
	public float _Speed = 10;
	public Transform _Target;
	public ToolsType _Type;
	public Transform _DigStartPosDown;
	public Transform _DigStartPosUp;
	/// <summary>
	/// Half-width and height of the box DiggerRange allows around _Target: x within 1.4 either side
	/// of it, y from its level up to 2 above.
	/// </summary>
	private float m_rangeY = 2f;
	private float m_rangeX = 1.4f;

	/// <summary>
	/// Set by IE_BackOriginPos when the tool is still far from _OriginPos; while it is true,
	/// FixedUpdate moves the tool home and cancels lifting and finger steering.
	/// </summary>
	public bool _BackOriginPos;

	/// <summary>
	/// True while FixedUpdate steers the tool toward worldPos; it is set when a touch lands more
	/// than 0.3 from the tool and cleared within 0.5 of the target.
	/// </summary>
	private bool m_Limit;
	private Vector3 mousePos;
	private Vector3 worldPos;
	private Vector3 m_MovePos;
	private GameObject m_BackButton;
	private GameObject m_Camera;
	private GameObject m_Home;
	private Collider2D m_BackButtonCo;
	private Collider2D m_ToolsCo;
	private Transform m_Transform;
	private DiggerMove m_DiggerMove;
	private SmothFllowCar m_SmothFollow;
	private HingeJoint2D m_BigHJ;
	private HingeJoint2D m_SmallHJ;
	private HingeJoint2D m_ToolsHJ;
	/// <summary>
	/// Rest rotation captured in Start, tweened back to when the tool reaches _OriginPos.
	/// </summary>
	private Quaternion m_ToolsRotate;
	/// <summary>
	/// Marks a return started by the back button, so IE_BackOriginAfter also restores the gem heap.
	/// </summary>
	private bool m_OnClickExitButton;

	public enum ToolsType
	{
		Tools01,
		Tools02,
		Tools03,
		Tools04,
		Tools05,
	}
	void Start()
	{
		m_Transform        = this.transform;
		m_ToolsRotate      = m_Transform.localRotation;
		m_ToolsCo          = this.transform.GetComponent<Collider2D>();
		m_DiggerMove       = GameObject.Find("Car").GetComponent<DiggerMove>();
		m_BackButton       = GameObject.Find("BackButton");
		m_Home             = GameObject.Find("Home");
		m_SmallHJ          = m_DiggerMove.G_SmallArm.GetComponent<HingeJoint2D>();
		m_BigHJ            = m_DiggerMove.G_BigArm.GetComponent<HingeJoint2D>();
		m_ToolsHJ          = m_Transform.GetComponent<HingeJoint2D>();
		m_BackButtonCo     = m_BackButton.GetComponent<Collider2D>();
		m_Camera           = Camera.main.gameObject;
		m_SmothFollow      = m_Camera.GetComponent<SmothFllowCar>();
		
		// Default lift target; FixedUpdate moves toward _TempPos while _LiftUp is set.
		_TempPos = _DigStartPosDown;

		// Tools01 reads its Animator from the parent object and the others from this one, so the
		// Animator must exist in the matching place before OnTriggerStay2D or RecoverBoom use
		// _ToolsAni.
		if (_Type == ToolsType.Tools01)
		{
			_ToolsAni = this.transform.parent.GetComponent<Animator>();
		}
		else
		{
			_ToolsAni = GetComponent<Animator>();
		}

		// The back button plays a click, flags the exit for IE_BackOriginAfter, then starts the
		// return sequence.
		UIEventListener.Get(m_BackButton).onClick += delegate(GameObject go) {
			App.MgrAudio.MultPlay("button_press",1,1);
			m_OnClickExitButton = true;
			RecoverBoom();
		};

	}

	void OnEnable()
	{
		// Subscribed here and removed in OnDisable, so a disabled tool ignores touches and
		// re-enabling does not add the handlers twice.
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}

	void OnTriggerStay2D(Collider2D other)            
	{
		// This runs every physics step while touching gems. Tools01 spins only while _DigGems is
		// set by a leftward drag; the others animate only while dragging. isTriggerAni follows the
		// same rule, so gems break (TestGemsDestroy) only while a dig clip runs.
		if (other.tag == "Gems")
		{
			DiggerMove.isTriggerAni = _Type == ToolsType.Tools01 ? _DigGems : _Drag;
			if (_Type == ToolsType.Tools01 && _DigGems)
			{
				_ToolsAni.SetBool("IsBack",false);
				_ToolsAni.Play("ToolsRotate");
			}
			else if (_Type == ToolsType.Tools01 && _DigGems == false)
			{
				_ToolsAni.SetBool("IsBack",true);
			}
			else if (_Type == ToolsType.Tools02 && _Drag)
			{
				_ToolsAni.Play("Tools02");
				App.MgrAudio.Play("digger_2_loop",false,1,1);
			}
			else if (_Type == ToolsType.Tools03 && _Drag)
			{
				_ToolsAni.Play("Tools03");
				App.MgrAudio.Play("digger_3_loop",false,1,1);
			}
			else if (_Type == ToolsType.Tools04 && _Drag)
			{
				_ToolsAni.Play("Tools04");
				App.MgrAudio.Play("digger_4_loop",false,1,1);
			}
			else if (_Type == ToolsType.Tools05 && _Drag)
			{
				_ToolsAni.Play("Tools05");
				App.MgrAudio.Play("digger_5",false,1,1);
			}
		}
	}


	void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// Touches count only in SystemController; RecoverBoom switches to NoneController, so all
		// three input handlers ignore input during the return.
		if (m_DiggerMove._ControllerState == DiggerMove.ControllerStates.SystemController)
		{
			// Touches over a UI object tagged Prop are left to that object.
			if (UICamera.hoveredObject.tag == "Prop")
			{
				return;
			}

			_Drag = true;
			
			// Input.mousePosition has z 0, so subtracting the camera z gives the projection depth:
			// a camera at z -10 yields z 10, which is a point on the z 0 plane.
			mousePos   = Input.mousePosition;
			mousePos.z -= Camera.main.transform.position.z;
			worldPos   = Camera.main.ScreenToWorldPoint(mousePos);

			DiggerRange(worldPos);
			
			float dis  = Vector3.Distance(m_Transform.position, worldPos);
			// Taps within 0.3 of the tool are ignored. Farther ones start steering and make the
			// body dynamic, so the hinge and physics act on it.
			if (Mathf.Abs(dis) > 0.3f)
			{
				m_Limit = true;
				m_Transform.rigidbody2D.isKinematic = false;
			}
		}
	}

	void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (m_DiggerMove._ControllerState == DiggerMove.ControllerStates.SystemController)
		{
			if (UICamera.hoveredObject.tag == "Prop")
			{
				return;
			}
			
			_DigGems   = false;
			_Drag      = false;
			// Cleared here at once rather than waiting for the next trigger step, so gem breaking
			// stops on release.
			DiggerMove.isTriggerAni = false;
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (m_DiggerMove._ControllerState == DiggerMove.ControllerStates.SystemController)
		{
			if (UICamera.hoveredObject.tag == "Prop")
			{
				return;
			}

			// Horizontal drag speed sets the Tools01 spin: left faster than 10 turns it on and
			// right faster than 10 turns it off. Anything between keeps the last state, so delta.x
			// -4 after -15 stays digging.
			if (delta.x < -10)
			{
				_DigGems = true;
			}
			else if (delta.x > 10)
			{
				_DigGems = false;
			}

			_Drag = true;
			
			mousePos   = Input.mousePosition;
			mousePos.z -= Camera.main.transform.position.z;
			worldPos   = Camera.main.ScreenToWorldPoint(mousePos);
			
			DiggerRange(worldPos);
			
			float dis  = Vector3.Distance(m_Transform.position, worldPos);
			if (Mathf.Abs(dis) > 0.3f)
			{
				m_Limit = true;
				m_Transform.rigidbody2D.isKinematic = false;
			}
		}
	}

	/// <summary>
	/// Three movements run in order each physics step. The return-home block comes last and clears
	/// _LiftUp and m_Limit, so it overrides the other two.
	/// </summary>
	void FixedUpdate()
	{
		if (m_Limit)
		{
			_LiftUp = false;
			m_MovePos = new Vector3(worldPos.x - m_Transform.position.x,
			                        worldPos.y - m_Transform.position.y,0);
			// Each step covers a fixed distance toward worldPos: at _Speed 10 and a 0.02 s step
			// that is 0.2 units. This is smaller than the 0.5 stop radius, so the tool lands
			// inside it instead of overshooting back and forth.
			m_Transform.Translate(m_MovePos.normalized * Time.fixedDeltaTime * _Speed);
			
			float dis = Vector3.Distance(m_Transform.position, worldPos);
			if (Mathf.Abs(dis) < 0.5f)
			{
				m_Limit = false;
			}
		}

		if (_LiftUp)
		{
			m_MovePos = new Vector3(_TempPos.position.x - m_Transform.position.x,
			                        _TempPos.position.y - m_Transform.position.y,0);
			// Lifting runs at 40% speed, 0.08 units per step with the values above, and stops
			// within 0.2 of _TempPos.
			m_Transform.Translate(m_MovePos.normalized * Time.fixedDeltaTime * _Speed * 0.4f);
			
			float dis = Vector3.Distance(m_Transform.position, _TempPos.position);
			if (Mathf.Abs(dis) < 0.2f)
			{
				_LiftUp = false;
			}
		}

		if (_BackOriginPos)
		{
			_LiftUp   = false;
			m_Limit   = false;
			m_MovePos = new Vector3(_OriginPos.position.x - m_Transform.position.x,
			                        _OriginPos.position.y - m_Transform.position.y,0);
			// The return runs at 60% speed, 0.12 units per step. On arrival the tool snaps exactly
			// onto _OriginPos, gets its saved rotation back and starts the final cleanup, the same
			// ending IE_BackOriginPos uses when the tool is already close.
			m_Transform.Translate(m_MovePos.normalized * Time.fixedDeltaTime * _Speed * 0.6f);
			
			float dis = Vector3.Distance(m_Transform.position, _OriginPos.position);
			if (Mathf.Abs(dis) < 0.2f)
			{
				_BackOriginPos = false;
				m_Transform.position = _OriginPos.position;
				m_Transform.rigidbody2D.isKinematic = false;
				TweenRotation.Begin(gameObject, 0.5f, m_ToolsRotate);
				StartCoroutine(IE_BackOriginAfter());
			}
		}
	}

	/// <summary>
	/// Turns off player input and sets the digger to Mine. It shrinks the back button and disables
	/// its collider so it can't be pressed again mid-return, then moves the camera to 2 right and 2
	/// above the car body at z -13.
	/// </summary>
	public void RecoverBoom()
	{
		_Drag               = false;
		m_DiggerMove._ControllerState = DiggerMove.ControllerStates.NoneController;
		Vector3 recoverPos = new Vector3(m_DiggerMove.G_CarBody.transform.position.x + 2,
		                                 m_DiggerMove.G_CarBody.transform.position.y + 2, -13);
		TweenScale.Begin(m_BackButton  , 0.3f,new Vector3(0,0,0));
		m_BackButtonCo.enabled = false;
		TweenPosition.Begin(m_Camera, 1f, recoverPos);
		m_DiggerMove._state = DiggerMove.PlayerStates.Mine;
		if (_Type == ToolsType.Tools01)
		{
			// Tools01 keeps spinning through the 0.4 s delay, until IE_BackOriginPos stops it.
			_ToolsAni.Play("ToolsRotate");
		}
		StartCoroutine(IE_BackOriginPos());
	}

	IEnumerator IE_BackOriginPos()
	{
		yield return new WaitForSeconds(0.4f);
		_DigGems          = false;
		if (_Type == ToolsType.Tools01)
		{
			_ToolsAni.Play("Emtpy");
			float rotZ = _ToolsAni.gameObject.transform.localRotation.eulerAngles.z;
			// Adds the negative of the current z angle over 0.5 s, bringing the local z rotation
			// back to 0; at 75 degrees it adds -75.
			iTween.rotateAdd(_ToolsAni.gameObject, 0.5f, 0, new Vector3(0,0,-rotZ));
		}
		
		App.MgrAudio.Play("digger_done",false,1,1);
		float dis = Vector3.Distance(_OriginPos.position, m_Transform.position);
		// Within 0.2 the tool is snapped home now; otherwise _BackOriginPos hands the move to
		// FixedUpdate, which ends the same way.
		if (Mathf.Abs(dis) < 0.2f)
		{
			_BackOriginPos = false;
			m_Transform.position = _OriginPos.position;
			m_Transform.rigidbody2D.isKinematic = false;
			TweenRotation.Begin(gameObject, 0.5f, m_ToolsRotate);
			StartCoroutine(IE_BackOriginAfter());
		}
		else
		{
			_BackOriginPos = true;
		}
	}


	IEnumerator IE_BackOriginAfter()
	{
		// The 0.6 s wait lets the 0.5 s rotation tween finish before CloseHJ freezes the arm
		// bodies.
		yield return new WaitForSeconds(0.6f);
		CloseHJ();
		_BackOriginPos  = false;           
		// Puts DiggerMove back into its idle driving state and turns camera following back on.
		m_DiggerMove._ControllerState = DiggerMove.ControllerStates.InertiaController;
		m_DiggerMove._state = DiggerMove.PlayerStates.Idle;
		m_DiggerMove.isLeft = false;
		m_DiggerMove.isRight = false;
		m_DiggerMove.isStartController = true;
		m_DiggerMove.clickNumber = 1;
		m_SmothFollow.isOpenControllerCamera = true;

		// Only an exit through the back button replays the gem heap animation, re-enables its
		// collider and releases its bodies.
		if (m_OnClickExitButton)
		{
			m_DiggerMove.S_GemsCollider.GetComponent<TestDigGemEvent>()._GlodAni.Play("GemAnimation");
			m_DiggerMove.S_GemsCollider.GetComponent<TestDigGemEvent>()._GemHeapCo.enabled = true;
			m_DiggerMove.S_GemsCollider.GetComponent<TestDigGemEvent>().CloseIsKinematic();
			m_OnClickExitButton = false;
		}
		
		m_Home.SetActive(true);
		m_Home.GetComponent<Home>().ShowLock();

		// Home's collider is turned on 0.45 s after Home appears, so it can't be clicked during
		// that time.
		yield return new WaitForSeconds(0.45f);
		m_Home.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Makes the big arm, small arm and tool kinematic and disables their hinges and the tool
	/// collider, so physics no longer moves them; OpenHJ undoes each step.
	/// </summary>
	private void CloseHJ()
	{
		//锁住大炮
		m_DiggerMove.G_BigArm.rigidbody2D.isKinematic = true;
		m_BigHJ.enabled = false;
		
		//锁住小炮
		m_DiggerMove.G_SmallArm.rigidbody2D.isKinematic = true;
		m_SmallHJ.enabled  = false;
		
		//锁住挖矿工具
		m_Transform.rigidbody2D.isKinematic = true;
		m_ToolsHJ.enabled             = false;
		m_ToolsCo.enabled             = false;
	}
	
	/// <summary>
	/// Exact inverse of CloseHJ: the three bodies become dynamic again, and their hinges and the
	/// tool collider are re-enabled.
	/// </summary>
	public void OpenHJ()
	{
		//打开大炮
		m_DiggerMove.G_BigArm.rigidbody2D.isKinematic = false;
		m_BigHJ.enabled = true;
		//打开小炮
		m_DiggerMove.G_SmallArm.rigidbody2D.isKinematic = false;
		m_SmallHJ.enabled = true;
		//打开挖矿工具
		m_Transform.rigidbody2D.isKinematic = false;
		m_ToolsHJ.enabled             = true;
		m_ToolsCo.enabled             = true;
	}

	/// <summary>
	/// Clamps a point into the box x in [target.x - 1.4, target.x + 1.4], y in [target.y, target.y
	/// + 2] by picking one of the eight outside regions, then stores it in worldPos. With _Target
	/// at (0,0), (3,5) becomes (1.4,2) and (0.5,-1) becomes (0.5,0). Inside points are kept, and
	/// without _Target worldPos stays as the caller set it.
	/// </summary>
	void DiggerRange(Vector3 _onClickPos)
	{
		if (_Target)
		{
			//限制区间范围
			if (_onClickPos.x > _Target.position.x + m_rangeX && _onClickPos.y > _Target.position.y + m_rangeY)
			{
				_onClickPos = new Vector3(_Target.position.x + m_rangeX, _Target.position.y + m_rangeY, _onClickPos.z);
			}
			else if (_onClickPos.x > _Target.position.x + m_rangeX && _onClickPos.y < _Target.position.y)
			{
				_onClickPos = new Vector3(_Target.position.x + m_rangeX, _Target.position.y, _onClickPos.z);
			}
			else if (_onClickPos.x < _Target.position.x - m_rangeX && _onClickPos.y > _Target.position.y + m_rangeY)
			{
				_onClickPos = new Vector3(_Target.position.x - m_rangeX, _Target.position.y + m_rangeY, _onClickPos.z);
			}
			else if (_onClickPos.x < _Target.position.x - m_rangeX && _onClickPos.y < _Target.position.y)
			{
				_onClickPos = new Vector3(_Target.position.x - m_rangeX, _Target.position.y, _onClickPos.z);
			}
			else if (_onClickPos.x > _Target.position.x - m_rangeX && _onClickPos.x < _Target.position.x + m_rangeX
			         && _onClickPos.y > _Target.position.y + m_rangeY)
			{
				_onClickPos = new Vector3(_onClickPos.x, _Target.position.y + m_rangeY, _onClickPos.z);
			}
			else if (_onClickPos.x > _Target.position.x - m_rangeX && _onClickPos.x < _Target.position.x + m_rangeX
			         && _onClickPos.y < _Target.position.y)
			{
				_onClickPos = new Vector3(_onClickPos.x, _Target.position.y, _onClickPos.z);
			}
			else if (_onClickPos.x > _Target.position.x + m_rangeX
			         && _onClickPos.y > _Target.position.y && _onClickPos.y < _Target.position.y + m_rangeY)
			{
				_onClickPos = new Vector3(_Target.position.x + m_rangeX, _onClickPos.y, _onClickPos.z);
			}
			else if (_onClickPos.x < _Target.position.x - m_rangeX
			         && _onClickPos.y > _Target.position.y && _onClickPos.y < _Target.position.y + m_rangeY)
			{
				_onClickPos = new Vector3(_Target.position.x - m_rangeX, _onClickPos.y, _onClickPos.z);
			}

			worldPos = _onClickPos;
		}
	}
}
