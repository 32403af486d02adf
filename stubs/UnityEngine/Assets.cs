// A plain stand-in for the Unity engine: meshes, materials, animation, events and UI, without rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh
    {
        public Vector3[] vertices = new Vector3[0];

        /// <summary>
        /// This stub only adds each matrix's translation to the vertices, unlike Unity, whose
        /// CombineMeshes applies the full transform, including rotation and scale.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => v + c.transform.offset)).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        public Mesh sharedMesh
        {
            get => mesh;
            set => mesh = value;
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// This stub interpolates linearly between neighbouring keys, unlike Unity, which uses each
        /// key's tangents, so values between keys differ.
        /// </summary>
        public float Evaluate(float time)
        {
            int i = keys.Count(k => k.time <= time);
            if (i == 0 || i == keys.Length)
            {
                return keys[Math.Min(i, keys.Length - 1)].value;
            }
            var a = keys[i - 1];
            var b = keys[i];
            return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            calls.ForEach(c => c());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ForEach(c => c(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class RawImage : Component
    {
        public Color color;
    }
}
