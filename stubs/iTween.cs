// Stand-in for the iTween plugin: each call adds a tween component to its target that changes the
// transform each frame over `time` seconds and then removes itself; CameraFadeAdd makes a
// full-screen GUITexture whose alpha CameraFadeTo and CameraFadeFrom change.
// Moves, scales and swings are applied as the change since the tween's last frame, so tweens of
// different kinds on one object add up (a hammer moves down and punches at once).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Only x, y, z and time are read from the Hashtable in this stub. iTween also honours keys such as
/// delay, easetype and oncomplete, and they have no effect here.
/// </summary>
public class iTween : MonoBehaviour
{
    enum Kind { Move, MoveLocal, Scale, RotateTo, RotateAdd, PunchPosition, PunchRotation, PunchScale, Shake, Fade }

    static GameObject fade;

    Kind kind;
    Vector3 asked;
    Vector3 amount;
    float duration;
    float elapsed;
    Vector3 applied;
    Quaternion startRotation;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Kind.Move, position - target.transform.position, time, position);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.position;
        MoveTo(target, new Vector3(Key(args, "x", position.x), Key(args, "y", position.y), Key(args, "z", position.z)), Key(args, "time", 1));
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.MoveLocal, amount, time); }
    public static void MoveAdd(GameObject target, Hashtable args) { MoveAdd(target, Amount(args), Key(args, "time", 1)); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, scale - target.transform.localScale, time, scale);
    }

    public static void ScaleBy(GameObject target, Vector3 amount, float time)
    {
        ScaleTo(target, Vector3.Scale(target.transform.localScale, amount), time);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.RotateTo, rotation, time); }
    public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.RotateAdd, amount, time); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, Amount(args), Key(args, "time", 1)); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, Amount(args), Key(args, "time", 1)); }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.PunchScale, amount, time); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, Kind.Shake, Amount(args), Key(args, "time", 1)); }

    /// <summary>Makes the full-screen fade texture, black and clear, or keeps the one there is.</summary>
    public static void CameraFadeAdd()
    {
        if (fade) return;
        fade = new GameObject("iTween Camera Fade");
        fade.transform.position = new Vector3(0.5f, 0.5f, 0);
        GUITexture texture = fade.AddComponent<GUITexture>();
        texture.texture = new Texture2D();
        texture.color = new Color(0, 0, 0, 0);
    }

    public static void CameraFadeTo(float amount, float time)
    {
        if (fade) Launch(fade, Kind.Fade, new Vector3(fade.guiTexture.color.a, amount, 0), time, new Vector3(0, amount, 0));
    }

    public static void CameraFadeFrom(float amount, float time)
    {
        if (fade) Launch(fade, Kind.Fade, new Vector3(amount, fade.guiTexture.color.a, 0), time, new Vector3(amount, 0, 0));
    }

    static float Key(Hashtable args, string key, float absent)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : absent;
    }

    static Vector3 Amount(Hashtable args) { return new Vector3(Key(args, "x", 0), Key(args, "y", 0), Key(args, "z", 0)); }

    /// <summary>
    /// Adds the tween to the target, stopping an older one of the same kind there; it is dropped
    /// when one of the same kind, asked with the same arguments, is still running there.
    /// </summary>
    static void Launch(GameObject target, Kind kind, Vector3 amount, float time, Vector3? asked = null)
    {
        Kind group = Group(kind);
        iTween[] running = Array.ConvertAll(target.components.ToArray(), c => c as iTween);
        foreach (iTween older in running)
            if (older != null && !older.destroyed && older.enabled && older.kind == kind && older.asked == (asked ?? amount) && older.duration == time) return;
        foreach (iTween older in running)
        {
            if (older == null || older.destroyed || !older.enabled || Group(older.kind) != group) continue;
            older.enabled = false;
            Destroy(older);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.asked = asked ?? amount;
        tween.amount = amount;
        tween.duration = time;
        tween.startRotation = target.transform.rotation;
        if (kind == Kind.Fade) tween.Apply(0);
    }

    static Kind Group(Kind kind)
    {
        return kind == Kind.MoveLocal ? Kind.Move : kind == Kind.RotateAdd ? Kind.RotateTo : kind;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed >= duration - 1e-4f;
        Apply(done ? 1 : elapsed / duration);
        if (!done) return;
        enabled = false;
        Destroy(this);
    }

    /// <summary>Sets the target to where the tween is at p, 0..1 of its time.</summary>
    void Apply(float p)
    {
        Transform t = transform;
        // Every move, scale, rotation and fade here follows this one smoothstep curve, and no ease
        // type can be chosen. iTween's default ease type is easeOutExpo.
        float eased = p * p * (3 - 2 * p);
        float swing = p >= 1 ? 0 : (float)(Math.Pow(2, -10 * p) * Math.Sin(2 * Math.PI * p / 0.3));
        Vector3 now;
        switch (kind)
        {
            case Kind.Move: now = amount * eased; t.position = t.position + now - applied; break;
            case Kind.MoveLocal: now = amount * eased; t.localPosition = t.localPosition + now - applied; break;
            case Kind.Scale: now = amount * eased; t.localScale = t.localScale + now - applied; break;
            case Kind.PunchPosition: now = amount * swing; t.localPosition = t.localPosition + now - applied; break;
            case Kind.PunchScale: now = amount * swing; t.localScale = t.localScale + now - applied; break;
            case Kind.Shake:
                now = p >= 1 ? Vector3.zero : Vector3.Scale(amount, new Vector3(Jitter(), Jitter(), Jitter())) * (1 - p);
                t.localPosition = t.localPosition + now - applied;
                break;
            case Kind.RotateAdd: now = amount * eased; t.localRotation = t.localRotation * Quaternion.Inverse(Euler(applied)) * Euler(now); break;
            case Kind.PunchRotation: now = amount * swing; t.localRotation = t.localRotation * Quaternion.Inverse(Euler(applied)) * Euler(now); break;
            case Kind.RotateTo: now = applied; t.rotation = Quaternion.Slerp(startRotation, Euler(amount), eased); break;
            default:
                now = applied;
                GUITexture texture = guiTexture;
                Color color = texture.color;
                color.a = Mathf.Lerp(amount.x, amount.y, eased);
                texture.color = color;
                break;
        }
        applied = now;
    }

    static float Jitter() { return UnityEngine.Random.Range(-1f, 1f); }

    static Quaternion Euler(Vector3 angles) { return Quaternion.Euler(angles.x, angles.y, angles.z); }
}
