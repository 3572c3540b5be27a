// Stand-in for the game engine's scripting API (UnityEngine): renderers, meshes, materials, particles and animators; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        Material ownMaterial;

        // Each renderer gets its own material the first time it is asked for one.
        public Material material
        {
            // Unity copies the shared material here. This stub makes a blank Material with a white
            // colour and no shader, and names it after the renderer rather than after the original
            // material.
            get { return ownMaterial ?? (ownMaterial = new Material { name = name + " (Instance)" }); }
            set { ownMaterial = value; }
        }
        // A renderer covers one unit square, scaled by its transform.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] newPositions) { Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length)); }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        public void SetVertices(List<Vector3> list) { vertices = list.ToArray(); }
        /// <summary>
        /// The submesh index is ignored, so every call replaces the one triangle list, while Unity
        /// keeps a list per submesh.
        /// </summary>
        public void SetTriangles(List<int> list, int submesh) { triangles = list.ToArray(); }
        public void SetUVs(int channel, List<Vector2> list) { if (channel == 0) uv = list.ToArray(); }
    }

    public class Shader : Object
    {
        // Shaders are built in: any name finds one.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
    }

    public class Sprite : Object { }

    // Holds the values the code sets; no particles are made.
    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public Color startColor = Color.white;
        public float startLifetime = 5f;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false; }
    }

    // Holds the parameters the code sets; no animation runs.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
    }
}
