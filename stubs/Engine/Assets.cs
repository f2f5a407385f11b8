// Stand-in for UnityEngine's assets and the components that show them: Texture, Sprite, Material,
// TextAsset, AudioClip, Renderer, MeshRenderer, Camera, AudioSource, Animator. Nothing is drawn
// or heard: Host.Show prints what would be seen, and a sound prints its name.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { [NonSerialized] internal string m_strPath; }
    public sealed class Sprite : Object { [NonSerialized] internal string m_strPath; }
    public sealed class AudioClip : Object { }

    public sealed class TextAsset : Object
    {
        [NonSerialized] byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
    }

    public sealed class Material : Object
    {
        [NonSerialized] internal string m_strPath;
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string propertyName, Texture value) { m_Textures[propertyName] = value; }
        public Texture mainTexture { get { Texture t; m_Textures.TryGetValue("_MainTex", out t); return t; } }

        internal Material Copy()
        {
            Material m = new Material { name = name, m_strPath = m_strPath };
            m.m_Textures = new Dictionary<string, Texture>(m_Textures);
            return m;
        }

        internal string Describe()
        {
            Texture t = mainTexture;
            return t == null ? "material " + (m_strPath ?? name) : "texture " + t.m_strPath;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] internal Material m_Material;

        // As in Unity, the first read makes this renderer's own copy of its material.
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = sharedMaterial == null ? new Material() : sharedMaterial.Copy();
                return m_Material;
            }
            set { m_Material = value; sharedMaterial = value; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    // An orthographic camera looking straight down the y axis.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 1;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 me = transform.position;
            return new Vector3((position.x - me.x) / (2 * orthographicSize * aspect) + 0.5f,
                (position.z - me.z) / (2 * orthographicSize) + 0.5f, me.y - position.y);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Host.Print("[sound] " + clip.name); }
    }

    /// <summary>
    /// Plays the states of the controller named in its controller field, a text file under
    /// Resources: one state a line, "Name seconds [EndMethod]". When a state has played its time,
    /// EndMethod (its end event) is called on this object, or on the nearest parent that has it.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public string controller;
        [NonSerialized] Dictionary<int, string[]> m_States;
        [NonSerialized] string[] m_Playing;
        [NonSerialized] float m_fEnd;

        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void Play(int stateNameHash, int layer = 0)
        {
            if (m_States == null)
            {
                m_States = new Dictionary<int, string[]>();
                TextAsset text = Resources.Load(controller) as TextAsset;
                foreach (string line in text.text.Split('\n'))
                {
                    string[] parts = line.Trim().Split(' ');
                    if (parts[0].Length > 0) m_States[StringToHash(parts[0])] = parts;
                }
            }
            if (!m_States.TryGetValue(stateNameHash, out m_Playing))
            {
                Host.Error(new Exception("Animator.Play: no such state in " + controller));
                return;
            }
            m_fEnd = Time.time + float.Parse(m_Playing[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        void Update()
        {
            if (m_Playing == null || Time.time < m_fEnd - 0.0001f) return;
            string[] state = m_Playing;
            m_Playing = null;
            if (state.Length < 3) return;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.m_Comps.ToArray())
                    if (c is MonoBehaviour && c.Call(state[2])) return;
        }
    }

    /// <summary>No Java VM runs here: each call is recorded and printed.</summary>
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            Host.Print("[java] " + className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.GetType().Name)) + ")");
        }
    }
}
