// Stand-in for Unity's 2D physics as the scripts use it: box and circle colliders, triggers (the
// frame loop in Runtime.cs sends their messages) and OverlapPointAll. Shapes follow their
// transform's position, rotation about z and scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center { get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0)); } }
        internal float Angle { get { return transform.rotation.ZDegrees * (float)Math.PI / 180; } }
        internal Vector2 ToLocal(Vector2 p)
        {
            Vector2 d = p - Center;
            float c = (float)Math.Cos(-Angle), s = (float)Math.Sin(-Angle);
            return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
        }
        internal abstract bool Contains(Vector2 p);
        /// <summary>The point of this shape nearest to p.</summary>
        internal abstract Vector2 Nearest(Vector2 p);
        internal bool Overlaps(Collider2D other)
        {
            if (this is BoxCollider2D && other is BoxCollider2D)
                return ((BoxCollider2D)this).Separated((BoxCollider2D)other) == false;
            if (other is CircleCollider2D) return other.Contains(Nearest(other.Center));
            return Contains(other.Nearest(Center));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
        internal override bool Contains(Vector2 p)
        {
            Vector2 l = ToLocal(p), h = Half;
            return Math.Abs(l.x) <= h.x + 1e-3f && Math.Abs(l.y) <= h.y + 1e-3f;
        }
        internal override Vector2 Nearest(Vector2 p)
        {
            Vector2 l = ToLocal(p), h = Half;
            l = new Vector2(Math.Clamp(l.x, -h.x, h.x), Math.Clamp(l.y, -h.y, h.y));
            float c = (float)Math.Cos(Angle), s = (float)Math.Sin(Angle);
            return Center + new Vector2(l.x * c - l.y * s, l.x * s + l.y * c);
        }
        Vector2[] Corners()
        {
            Vector2 h = Half;
            float c = (float)Math.Cos(Angle), s = (float)Math.Sin(Angle);
            return new[] { new Vector2(h.x, h.y), new Vector2(-h.x, h.y), new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y) }
                .Select(l => Center + new Vector2(l.x * c - l.y * s, l.x * s + l.y * c)).ToArray();
        }
        internal bool Separated(BoxCollider2D other)
        {
            Vector2[] a = Corners(), b = other.Corners();
            foreach (float angle in new[] { Angle, other.Angle })
                foreach (Vector2 axis in new[] { new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)), new Vector2(-(float)Math.Sin(angle), (float)Math.Cos(angle)) })
                {
                    float[] pa = a.Select(p => p.x * axis.x + p.y * axis.y).ToArray();
                    float[] pb = b.Select(p => p.x * axis.x + p.y * axis.y).ToArray();
                    if (pa.Max() < pb.Min() || pb.Max() < pa.Min()) return true;
                }
            return false;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
        float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override bool Contains(Vector2 p) { return Vector2.Distance(p, Center) <= Radius + 1e-3f; }
        internal override Vector2 Nearest(Vector2 p)
        {
            Vector2 d = p - Center;
            float m = d.magnitude;
            return m <= Radius ? p : Center + new Vector2(d.x / m * Radius, d.y / m * Radius);
        }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Live()
        {
            return Runtime.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<Collider2D>().Where(c => c.enabled);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Live().Where(c => c.Contains(point)).ToArray();
        }
    }

    /// <summary>Keeps the saved values in a JSON file of the folder that the host names.</summary>
    public static class PlayerPrefs
    {
        static string folder = ".";
        static Dictionary<string, string> values;

        public static string Folder
        {
            get { return folder; }
            // Not a Unity member. Changing the folder drops the loaded values, so the next read
            // loads that folder's file.
            set { folder = value; values = null; }
        }
        static string FilePath { get { return System.IO.Path.Combine(folder, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(FilePath)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
        /// <summary>
        /// Values stay in memory until Save is called. This stub never writes on quit, while Unity
        /// saves on its own when the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save()
        {
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }
}
