using UnityEngine;
using System.Collections.Generic;

// different types of loop modes
public enum Ferr2D_LoopMode
{
    Off,
    Loop,//播放至动画结尾时，再从第一个关键帧重新开始播放
    PingPong//　播放至动画结尾时，按相反顺序逐帧播放动画
}

// define a frame
[System.Serializable]
public class Ferr2D_Frame
{
    // sprite index
    public int index;
    /// <summary>
    /// Time this frame is shown, in the same units as aTime; CalcMax sums these.
    /// </summary>
    public float duration;
}

// define an animation
[System.Serializable]
public class Ferr2D_Animation
{
    // name of animation
    public string name;
    // name of next animation in queue
    public string next;
    // total duration of animation
    public float maxTime;
    // frames
    public List<Ferr2D_Frame> frames;
    // type of loop this animation employs
    public Ferr2D_LoopMode loop;

    public Ferr2D_Animation(string aName)
    {
        name = aName;
        next = string.Empty;
        frames = new List<Ferr2D_Frame>();
    }

    /// <summary>
    /// Recalculates max time.
    /// </summary>
    public void CalcMax()
    {
        maxTime = 0;
        for (int i = 0; i < frames.Count; i++)
        {
            maxTime += frames[i].duration;
        }
    }

    /// <summary>
    /// Gets the index of the frame we should use, soley e
    /// based on time.
    /// </summary>
    /// <returns>
    /// The index.
    /// </returns>
    /// <param name='aTime'>
    /// A time.
    /// </param>
    public int GetFrame(float aTime)
    {
        // loop in range of frames
        if (loop == Ferr2D_LoopMode.Loop)
            aTime = aTime % maxTime;

        // Needs at least one frame. For example durations 0.1, 0.2, 0.1 and time 0.25 give the
        // second frame.
        float totalDuration = 0;
        for (int i = 0; i < frames.Count; i++)
        {
            // increase total duration
            totalDuration += frames[i].duration;

            // if time is less than duration, this is our frame
            if (aTime < totalDuration) return frames[i].index;
        }

        // otherwise, return the last one
        return frames[frames.Count - 1].index;
    }

    /// <summary>
    /// Updates time; does some funky stuff regarding looping.
    /// </summary>
    /// <returns>
    /// True if animation has ended, false otherwise.
    /// </returns>
    /// <param name='aTime'>
    /// A time.
    /// </param>
    public bool UpdateTime(ref float aTime)
    {
        // are we at maximum?
        if (aTime > maxTime)
        {
            // are we looping, if so
            if (loop == Ferr2D_LoopMode.Loop)
                // set back to 0... sort of!
                // this makes it more accurate
                aTime = aTime - maxTime;

            // are we not looping?
            if (loop == Ferr2D_LoopMode.Off)
                // just set time to maximum
                aTime = maxTime;

            // This returns true on every call past the end; PingPong leaves the time unchanged.
            return true;
        }

        return false;
    }
}
