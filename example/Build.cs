/*
 * Builds GameObjects and their components in code, matching what a saved scene or prefab would
 * hold. Obj makes and places an object, and Add attaches a component and runs its setup at once.
 * The sprite, button, collider and animation helpers are built on those two. Each helper returns
 * what it made, so calls can nest, as in Digits(Box(Button(...))).
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Small helpers that build objects as the Unity editor would have saved them in a scene or prefab.
/// </summary>
public static class B
{
    /// <summary>
    /// Shared by every digit animator. It is built on the first Digits call and reused after that.
    /// </summary>
    static tk2dSpriteAnimation digits;

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Parenting comes before the position, so x, y and z are local to the parent. Activation
        // is set last, after the tag.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        // The setup runs right after the component is added and before the helper returns, so the
        // caller always gets a configured component.
        if (init != null) init(c);
        return c;
    }

    /// <summary>A child with a placeholder sprite of the given size.</summary>
    public static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0, float w = 40, float h = 40, bool active = true)
    {
        // The object's name is also the sprite name set on its tk2dSprite.
        GameObject go = Obj(name, parent, x, y, 0, null, active);
        Add<tk2dSprite>(go, s => { s.SetSprite(name); s.size = new Vector2(w, h); });
        return go;
    }

    public static GameObject Sliced(string name, GameObject parent, float w, float h, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        // The sprite's size stays 20 wide while dimensions carry the drawn width and height. The
        // left border is fixed at 0.25.
        Add<tk2dSlicedSprite>(go, s => { s.SetSprite(name); s.size = new Vector2(20, h); s.dimensions = new Vector2(w, h); s.borderLeft = 0.25f; });
        return go;
    }

    public static GameObject Button(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = Sprite(name, parent, x, y, 80, 40, active);
        Add<tk2dUIItem>(go);
        return go;
    }

    public static GameObject Box(GameObject go, float w, float h, bool trigger = false)
    {
        Add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
        return go;
    }

    public static GameObject Circle(GameObject go, float radius, bool trigger = true)
    {
        Add<CircleCollider2D>(go, c => { c.radius = radius; c.isTrigger = trigger; });
        return go;
    }

    /// <summary>The digits name0 .. name(count-1), left to right; frame d of each shows d.</summary>
    public static void Digits(GameObject parent, string name, int count)
    {
        // One library serves all digit rows: a looping clip at 1 fps with 11 frames, Digit0 to
        // Digit10. Each digit is a 12 by 16 sprite placed 12 units right of the one before. So
        // count 3 with name Number gives Number0, Number1 and Number2 at x 0, 12 and 24.
        if (digits == null)
            digits = Library(Clip("Digits", 1, false, Enumerable.Range(0, 11).Select(i => "Digit" + i).ToArray()));
        for (int i = 0; i < count; i++)
        {
            GameObject d = Obj(name + i, parent, i * 12, 0);
            Add<tk2dSprite>(d, s => s.size = new Vector2(12, 16));
            Add<tk2dSpriteAnimator>(d, a => { a.Library = digits; a.DefaultClipName = "Digits"; });
        }
    }

    /// <summary>
    /// A trailing "!" on a frame name flags that frame to raise an event, and the "!" is trimmed
    /// before the sprite id lookup. So "TangTangAttackUp1!" shows sprite TangTangAttackUp1 with
    /// triggerEvent set. once picks the Once wrap mode; otherwise the clip loops.
    /// </summary>
    public static tk2dSpriteAnimationClip Clip(string name, float fps, bool once, params string[] frames)
    {
        return new tk2dSpriteAnimationClip
        {
            name = name, fps = fps,
            wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop,
            frames = frames.Select(f => new tk2dSpriteAnimationFrame { spriteId = tk2dSpriteCollection.IdOf(f.TrimEnd('!')), triggerEvent = f.EndsWith("!") }).ToArray(),
        };
    }

    public static tk2dSpriteAnimation Library(params tk2dSpriteAnimationClip[] clips)
    {
        return new tk2dSpriteAnimation { clips = clips };
    }

    /// <summary>A sprite with an animator; a once clip that ends removes the object with PlayAnimation.</summary>
    public static tk2dSpriteAnimator Animated(GameObject go, tk2dSpriteAnimationClip clip, bool play = true, params tk2dSpriteAnimationClip[] more)
    {
        // A 40 by 40 sprite is added only when the object has none, so an existing sprite keeps
        // its size. The library holds clip first, then more in order, and clip is the default.
        if (go.GetComponent<tk2dSprite>() == null) Add<tk2dSprite>(go, s => s.size = new Vector2(40, 40));
        return Add<tk2dSpriteAnimator>(go, a => { a.Library = Library(new[] { clip }.Concat(more).ToArray()); a.DefaultClipName = clip.name; a.playAutomatically = play; });
    }
}
