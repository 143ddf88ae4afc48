/*
 * Plays a frame animation on a UISprite by cycling its spriteName through the atlas sprites whose
 * names start with m_Prefix, sorted by name. Play rebuilds the list, schedules the sprite to show
 * after m_Delay and starts the timer. Update then steps forward or backward whenever the current
 * frame's duration is exceeded. When the list runs out, m_LastFrameType decides whether the sprite
 * hides or snaps to frame 0, and m_Loop decides whether playback continues.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sprite Animation 
/// </summary>

[RequireComponent(typeof(UISprite))]
[AddComponentMenu("Norvalia/SpriteAnimation")]
public class SpriteAnimation : MonoBehaviour
{
	public string m_Prefix = string.Empty;
	public bool m_Loop = true;
	public bool m_AutoPlay = true;
	public float m_DefaultDelta = 0.1f;

    public float m_Delay; 
    public bool m_StartHide = false;
    public bool m_PixelPerfect = false;

    public enum LastFrameType
    {
        Null,
        Empty,
        FirstFrame,
    }

    /// <summary>
    /// Empty and FirstFrame force m_Loop off in Start, so either one ends playback after a single
    /// pass.
    /// </summary>
    public LastFrameType m_LastFrameType;

    public int m_StartFrame = 0;
    /// <summary>
    /// These are per-frame durations in seconds and are filled with m_DefaultDelta only when
    /// shorter than the frame list.
    /// With one entry or none, Update never advances.
    /// </summary>
    public float[] m_FixedDeltas;
	
	protected List<string> _SpriteNames = new List<string>();
	protected bool _Active;
	protected int _Index;
	protected UISprite _Sprite;
    float _TempDelta = 0;
    bool _IsForward = true;

    public string m_NamePrefix
    {
        get { return m_Prefix; }
        set
        {
            if (m_Prefix != value)
            {
                m_Prefix = value;
                // Changing the prefix rebuilds the frame list at once; setting the same value does
                // nothing.
                RebuildSpriteList();
            }
        }
    }

    public bool m_IsPlaying
    { 
        get
        {
            return _Active;
        }
    }

    public bool m_IsHide
    {
        get
        {
            // Only an alpha of exactly 0, as Disappear sets, counts as hidden.
            if (_Sprite.alpha == 0)
                return true;
            else
                return false;
        }
    }

	// Use this for initialization
	protected virtual void Start()
	{
		RebuildSpriteList();
        if (m_LastFrameType == LastFrameType.Empty || m_LastFrameType == LastFrameType.FirstFrame)
        {
            m_Loop = false;
        }

        if (m_StartHide)
        {
            Disappear();
        }

		if (m_AutoPlay)
			Play();
	}
	
	// Update is called once per frame
	protected virtual void Update()
	{
		if (_Active && _SpriteNames.Count > 1)
		{
			_TempDelta += Time.deltaTime;
			// The timer restarts at 0 instead of carrying over, so 0.1 s frames at 0.03 s steps
			// advance on the fourth step and last 0.12 s each.
			if (m_FixedDeltas.Length > 1 && _TempDelta > m_FixedDeltas[_Index])
			{
                _TempDelta = 0;
                if (_IsForward)
                {
                    if (++_Index >= _SpriteNames.Count)
                    {
                        if (m_LastFrameType == LastFrameType.Empty)
                        {
                            Disappear();
                        }
                        else if (m_LastFrameType == LastFrameType.FirstFrame)
                        {
                            // Stop shows frame 0, and because m_Loop is off for this type, _Active
                            // ends false below and that frame stays on screen.
                            Stop();
                        }
                        // Wrapping, backward play included, resumes at m_StartFrame, and _Active =
                        // m_Loop ends playback for clips that don't loop.
                        _Index = m_StartFrame;
                        _Active = m_Loop;
                    }
                }
                else
                {
                    if (--_Index < 0)
                    {
                        if (m_LastFrameType == LastFrameType.Empty)
                        {
                            Disappear();
                        }
                        else if (m_LastFrameType == LastFrameType.FirstFrame)
                        {
                            Stop();
                        }
                        _Index = m_StartFrame;
                        _Active = m_Loop;
                    }
                }

				// When playback has just ended, the sprite name stays as the ending branch set it.
				if (_Active)
				{
					_Sprite.spriteName = _SpriteNames[_Index];
					if (m_PixelPerfect) _Sprite.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Rebuild the sprite list first.
	/// </summary>

	public void RebuildSpriteList()
	{
		if (_Sprite == null) _Sprite = GetComponent<UISprite>();
        _SpriteNames.Clear();

		if (_Sprite != null && _Sprite.atlas != null)
		{
			List<UISpriteData> sprites = _Sprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sprite = sprites[i];
                if (string.IsNullOrEmpty(m_Prefix) || sprite.name.StartsWith(m_Prefix))
                {
                    _SpriteNames.Add(sprite.name);
                }
			}
			// Sorting is by string, so "run_10" comes before "run_2".
			_SpriteNames.Sort();
		}
        // A longer m_FixedDeltas array is kept as it is. A shorter one is replaced entirely by
        // m_DefaultDelta values, and any custom durations are lost.
        if (m_FixedDeltas.Length < _SpriteNames.Count)
        {
            FixDeltas();
        }
	}

    public void FixDeltas()
    {
        m_FixedDeltas = new float[_SpriteNames.Count];

        for (int i = 0; i < _SpriteNames.Count; ++i)
        {
            m_FixedDeltas[i] = m_DefaultDelta;
        }
    }

	/// <summary>
	/// Play this animation.
	/// </summary>

	public void Play(bool isForward = true)
	{
        _IsForward = isForward;

		RebuildSpriteList();
        // Appear runs after m_Delay and the timer starts at −m_Delay, so with a 0.5 s delay and
        // 0.1 s frames the first step comes after just over 0.6 s.
        Invoke("Appear", m_Delay);
        _Active = true;
		_TempDelta = 0;
        _TempDelta -= m_Delay;

        if (!_IsForward)
        {
            // Backward play jumps to the last frame only from index 0; from any other index it
            // resumes where it was.
            if (_Index == 0)
            {
                _Index = _SpriteNames.Count - 1;
            }
        }
        else
        {
            _Index = m_StartFrame;
        }
		// At least one matching sprite is needed, because the list is indexed directly.
		_Sprite.spriteName = _SpriteNames[_Index];
	}

    /// <summary>
    /// Pause and EndPause keep the index and elapsed time, so playback resumes mid-frame.
    /// </summary>
    public void Pause()
    {
        _Active = false;
    }
    public void EndPause()
    {
        _Active = true;
    }

    public void Disappear()
    {
        _Sprite.alpha = 0;
    }

    public void Appear()
    {
        _Sprite.alpha = 255;
    }

    /// <summary>
    /// Unlike Stop(), this makes the sprite visible again and applies pixel-perfect sizing.
    /// </summary>
    public void Stop(int frame)
    {
        _Active = false;
        _Index = frame;
        _Sprite.spriteName = _SpriteNames[_Index];
        Appear();
        if (m_PixelPerfect)
        {
            _Sprite.MakePixelPerfect();
        }
    }

    public void Stop()
    {
        _Active = false;
        _Index = 0;
        _Sprite.spriteName = _SpriteNames[_Index];
    }
}
