// Stand-in for 2D Toolkit (tk2d): sprites, sliced sprites, the sprite animator with its clips, the
// UI item and the UI clock. The art is a blank placeholder whose size the scene gives; a sprite
// name and its id are one entry of a shared collection that grows as names are asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class tk2dSpriteCollection
{
    static readonly List<string> names = new List<string>();
    public static int IdOf(string name)
    {
        int id = names.IndexOf(name);
        if (id < 0) { names.Add(name); id = names.Count - 1; }
        return id;
    }
    public static string NameOf(int id) { return id >= 0 && id < names.Count ? names[id] : null; }
}

public class tk2dSpriteDefinition
{
    public Vector2 size;
    public Bounds GetBounds() { return new Bounds(Vector3.zero, size); }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public int spriteId = -1;
    /// <summary>The placeholder art's size.</summary>
    public Vector2 size;
    public Color color = Color.white;

    public string spriteName { get { return tk2dSpriteCollection.NameOf(spriteId); } }
    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { size = size }; } }
    public void SetSprite(string name) { spriteId = tk2dSpriteCollection.IdOf(name); }
    public void SetSprite(int id) { spriteId = id; }
    public virtual Bounds GetBounds() { return CurrentSprite.GetBounds(); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
    /// <summary>The left border as a share of the art's width.</summary>
    public float borderLeft;
    public override Bounds GetBounds() { return new Bounds(Vector3.zero, dimensions); }
}

public class tk2dSpriteAnimationFrame
{
    public int spriteId;
    public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }
    public string name;
    public float fps = 10;
    public WrapMode wrapMode;
    public tk2dSpriteAnimationFrame[] frames;
}

/// <summary>A library of clips, shared by reference as Unity shares an asset.</summary>
public class tk2dSpriteAnimation : UnityEngine.Object
{
    public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public string DefaultClipName;
    public bool playAutomatically;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    tk2dSpriteAnimationClip current;
    float clock;
    int frame;
    bool playing;

    public bool Playing { get { return playing; } }
    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
    public int CurrentFrame { get { return frame; } }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return Library == null ? null : Library.clips.FirstOrDefault(c => c.name == name);
    }

    public void Play() { Play(current ?? GetClipByName(DefaultClipName)); }
    public void Play(string name) { Play(GetClipByName(name)); }
    /// <summary>The clip already playing goes on; any other starts from its first frame.</summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null || (playing && clip == current)) return;
        current = clip;
        clock = 0;
        playing = true;
        Show(0);
    }
    public void Stop() { playing = false; }
    public void SetFrame(int index)
    {
        if (current == null) current = GetClipByName(DefaultClipName);
        if (current != null) Show(index);
    }

    void Start()
    {
        if (playAutomatically) Play();
    }

    void Update()
    {
        if (!playing) return;
        clock += Time.deltaTime * current.fps;
        int index = (int)clock;
        if (index >= current.frames.Length)
        {
            if (current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
            {
                playing = false;
                Show(current.frames.Length - 1);
                if (AnimationCompleted != null) AnimationCompleted(this, current);
                return;
            }
            index %= current.frames.Length;
        }
        if (index != frame) Show(index);
    }

    void Show(int index)
    {
        frame = index;
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null && index < current.frames.Length) sprite.SetSprite(current.frames[index].spriteId);
        if (playing && index < current.frames.Length && current.frames[index].triggerEvent && AnimationEventTriggered != null)
            AnimationEventTriggered(this, current, index);
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>The host's click: fires only while the item is enabled and its object active.</summary>
    public bool Click()
    {
        if (!enabled || !gameObject.activeInHierarchy) return false;
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        return true;
    }
}

public static class tk2dUITime
{
    /// <summary>Unscaled: it runs on while Time.timeScale is 0.</summary>
    public static float deltaTime { get { return Host.FrameSeconds; } }
}
