// Stand-in for UnityEngine.Resources: reads the files under Resources/ beside the build (copied
// from src/Resources). By extension: .prefab is a prefab in the format below, .mat a Material,
// .png a Sprite and a Texture, .wav an AudioClip, anything else (.txt, .controller) a TextAsset.
// Art files are blank placeholders: only their names matter.
//
// The prefab format: one object a line; each two spaces of indent make it a child of the object
// above. A leading '-' makes the object inactive. After the name come the components, by type
// name, and settings "Type.member=value": a number, true/false, an enum name, x,y[,z] for a
// vector, "text", a path under Resources (a string member such as Animator.controller), or
// @path for an object or component of the prefab (the path from the prefab's root).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static Dictionary<string, string> s_Files = new Dictionary<string, string>();

        static string Root { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            // The file a path names is looked up once; a path with no file stays null.
            string file;
            if (!s_Files.TryGetValue(path, out file))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                file = !Directory.Exists(dir) ? null : Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f.EndsWith(".png")).FirstOrDefault();
                s_Files[path] = file;
            }
            return file == null ? null : LoadFile(file, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        static Object LoadFile(string file, Type want)
        {
            string ext = Path.GetExtension(file);
            bool bSprite = ext == ".png" && want == typeof(Sprite);
            string key = file + (bSprite ? "#sprite" : "");
            Object obj;
            if (s_Cache.TryGetValue(key, out obj)) return obj;
            string rel = file.Substring(Root.Length + 1, file.Length - Root.Length - 1 - ext.Length).Replace('\\', '/');
            if (ext == ".prefab") obj = LoadPrefab(File.ReadAllLines(file));
            else if (ext == ".mat") obj = new Material { m_strPath = rel };
            else if (bSprite) obj = new Sprite { m_strPath = rel };
            else if (ext == ".png") obj = new Texture { m_strPath = rel };
            else if (ext == ".wav") obj = new AudioClip();
            else obj = new TextAsset(File.ReadAllBytes(file));
            obj.name = Path.GetFileNameWithoutExtension(file);
            s_Cache[key] = obj;
            return obj;
        }

        static GameObject LoadPrefab(string[] lines)
        {
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<Action<object>, string>> refs = new List<KeyValuePair<Action<object>, string>>();
            foreach (string raw in lines)
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int depth = (raw.Length - raw.TrimStart().Length) / 2;
                string[] tokens = Regex.Matches(raw.Trim(), "\\S+=\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value).ToArray();
                string strName = tokens[0].TrimStart('-');
                GameObject go = new GameObject(strName, true) { m_bActive = !tokens[0].StartsWith("-") };
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (string token in tokens.Skip(1))
                {
                    int eq = token.IndexOf('=');
                    if (eq < 0) { go.AddComponent(FindType(token)); continue; }
                    string[] member = token.Substring(0, eq).Split('.');
                    Component target = go.GetComponent(FindType(member[0]));
                    string value = token.Substring(eq + 1).Trim('"');
                    FieldInfo f = target.GetType().GetField(member[1]);
                    PropertyInfo p = f == null ? target.GetType().GetProperty(member[1]) : null;
                    Type type = f != null ? f.FieldType : p.PropertyType;
                    Action<object> set = v => { if (f != null) f.SetValue(target, v); else p.SetValue(target, v, null); };
                    if (value.StartsWith("@")) refs.Add(new KeyValuePair<Action<object>, string>(v => set(v), type.Name + ":" + value.Substring(1)));
                    else set(Parse(value, type));
                }
            }
            foreach (KeyValuePair<Action<object>, string> r in refs)
            {
                string[] parts = r.Value.Split(new[] { ':' }, 2);
                Transform t = parts[1] == "." ? stack[0].transform : stack[0].transform.Find(parts[1]);
                r.Key(parts[0] == "GameObject" ? (object)t.gameObject : t.gameObject.GetComponent(FindType(parts[0])));
            }
            return stack[0];
        }

        static object Parse(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] v = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).Concat(new float[] { 0, 0 }).ToArray();
                Vector3 vec = new Vector3(v[0], v[1], v[2]);
                return type == typeof(Vector3) ? (object)vec : (Vector2)vec;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        internal static Type FindType(string strName)
        {
            Type type;
            if (!s_Types.TryGetValue(strName, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                    .FirstOrDefault(t => t.Name == strName && typeof(Component).IsAssignableFrom(t));
                if (type == null) throw new Exception("Prefab component not found: " + strName);
                s_Types[strName] = type;
            }
            return type;
        }
    }
}
