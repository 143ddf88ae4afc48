/*
 * Tracks a draggable part's state and sets sprite sorting orders from it every frame. It measures
 * how far the part is from the local position recorded at Start. A resting part sits low in the
 * sorting order and switches to DragState once it has moved 0.05 or more. NormalAniState lifts the
 * part and its children to around 80. DragEndState returns to NormalState only when the part is
 * back within 0.05 and at its start scale.
 */
using UnityEngine;

public class MenusStateController : MonoBehaviour {

	public ToolStates toolState;
	public enum ToolStates
	{
		NormalState = 0,
		NormalAniState = 1,

		DragState = 2,
		DragEndState = 3,
		InstallState = 4,
	}

	/// <summary>
	/// Public, but overwritten in Start with the current local position.
	/// </summary>
	public Vector3 _StartPos; 

	public Vector3 _StartScale;

	private float distance;

	private GameObject _DragGo;
	void Start () {
		_DragGo = transform.gameObject;
		_StartScale = transform.localScale;
		_StartPos = transform.localPosition;
	}
	
	void Update () {
		DragStates();

	}
	/// <summary>
	/// Raises the part as soon as a drag begins, before it has moved.
	/// </summary>
	private void OnDragStart()
	{
		toolState = MenusStateController.ToolStates.NormalAniState;


	}
	void DragStates()
	{
		distance = Vector3.Distance(_DragGo.transform.localPosition, _StartPos);
		switch(toolState)
		{
			case ToolStates.NormalState:
					
				_DragGo.transform.GetComponent<SpriteRenderer>().sortingOrder = 0;

				if(_DragGo.transform.childCount == 1)
				{
					_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
				}

				if(_DragGo.transform.childCount == 2 )
				{
					_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 1;
					_DragGo.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sortingOrder = -1;
					if(_DragGo.transform.GetChild(1).childCount > 0)
					{
						_DragGo.transform.GetChild(1).transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = -1;
					}
				}

				// Runs after the general orders, so a Wheel-tagged part ends at 8 and its single
				// child at 10.
				if(_DragGo.transform.tag == "Wheel" )
				{
					_DragGo.transform.GetComponent<SpriteRenderer>().sortingOrder = 8;
					if(_DragGo.transform.childCount == 1)
					{
						_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 10;
					}
				}

				if( distance>= 0.05f )
				{
					toolState = ToolStates.DragState;
				}
				
				break;
				
			case ToolStates.NormalAniState:
				_DragGo.transform.GetComponent<SpriteRenderer>().sortingOrder = 80;
				if(_DragGo.transform.childCount == 1)
				{
					_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 81;
				}else if(_DragGo.transform.childCount == 2 )
				{
					_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 81;
					_DragGo.transform.GetChild(1).transform.GetComponent<SpriteRenderer>().sortingOrder = 79;
					
					if(_DragGo.transform.GetChild(1).childCount == 1)
					{
						_DragGo.transform.GetChild(1).transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 79;
					}

				}

				break;
				
			case ToolStates.DragState:
				
				break;
				
			case ToolStates.DragEndState:
				if(distance <= 0.05f )
				{
					// Unity's Vector3 == compares approximately, so tiny float drift left by the
					// scale tween still matches.
					if(_DragGo.transform.localScale == _StartScale)
					{
						toolState = ToolStates.NormalState;
						
						if(_DragGo.transform.tag == "Wheel" )
						{

							_DragGo.transform.GetComponent<SpriteRenderer>().sortingOrder = 8;
							// Requires the part's parent to have at least two children.
							_DragGo.transform.parent.GetChild(1).gameObject.SetActive(true);

							if(_DragGo.transform.childCount == 1)
							{
								_DragGo.transform.GetChild(0).transform.GetComponent<SpriteRenderer>().sortingOrder = 10;
							}
						}
					}
				}
				
				break;
				
			case ToolStates.InstallState:
				break;
		}
	}

}
