// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// Transform and RectTransform, 2D (rotation about z) with scale through the parent chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos, leuler, lscale = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (Object.IsNull(p)) p = null;
            Vector3 wp = position, we = WorldEuler(), ws = lossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                leuler = p == null ? we : we - p.WorldEuler();
                var ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            EngineHost.Reparented(go);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal static Vector3 Rot(Vector3 v, float deg)
        {
            if (deg == 0) return v;
            double r = deg * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        internal Vector3 WorldEuler() => parentT == null ? leuler : parentT.WorldEuler() + leuler;
        static Vector3 Norm(Vector3 e) => new Vector3(Mathf.NormAngle(e.x), Mathf.NormAngle(e.y), Mathf.NormAngle(e.z));

        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 position
        {
            get => parentT == null ? lpos : parentT.TransformPoint(lpos);
            set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles
        {
            get => Norm(WorldEuler());
            set => leuler = parentT == null ? value : value - parentT.WorldEuler();
        }
        public Quaternion rotation { get => Quaternion.Euler(WorldEuler()); set => eulerAngles = value.eulerAngles; }
        public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

        public Vector3 TransformPoint(Vector3 p)
        {
            // Only the z angle turns the point. The x and y angles are stored and reported through
            // eulerAngles and rotation but never applied to positions, unlike Unity, where a
            // transform tilted about x or y moves its children's world positions.
            var v = Rot(Vector3.Scale(p, lscale), leuler.z) + lpos;
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Rot((parentT == null ? p : parentT.InverseTransformPoint(p)) - lpos, -leuler.z);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => Rot(d, WorldEuler().z);

        // AddComponent<RectTransform>(): the new transform takes this one's place, pose, parent and children.
        internal Transform ReplaceWith(Transform t)
        {
            t.go = go; t.lpos = lpos; t.leuler = leuler; t.lscale = lscale; t.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
            foreach (var c in children) { c.parentT = t; t.children.Add(c); }
            children.Clear();
            go.comps[go.comps.IndexOf(this)] = t;
            go.tr = t;
            destroyed = true;
            return t;
        }
    }

    public class RectTransform : Transform
    {
    }
}
