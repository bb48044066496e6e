// Stand-in for the Unity engine: Object, the base of everything the engine keeps (scene objects and assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, (Quaternion?)rotation); }
		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(go, null, map);
			foreach (var pair in map) if (pair.Key is Component) Remap((Component)pair.Value, map);
			copy.name = go.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			copy.Enter();
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject Clone(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			var c = new GameObject(go.name, false);
			c.lenient = go.lenient; c.layer = go.layer; c.activeSelf = go.activeSelf;
			map[go] = c;
			Transform t = go.transform, ct = c.transform;
			ct.SetLocal(t.localPosition, t.localRotation, t.localScale);
			if (parent != null) ct.Attach(parent);
			map[t] = ct;
			foreach (Component comp in go.components)
			{
				if (comp is Transform) continue;
				// A memberwise copy carries over every field, private ones included, whereas
				// Unity's Instantiate copies only the fields it serializes.
				var cc = (Component)comp.Copy();
				cc.go = c; c.components.Add(cc);
				if (cc is Rigidbody || cc is Collider) Physics.Register(cc);
				map[comp] = cc;
			}
			foreach (Transform child in t.children.ToArray()) Clone(child.gameObject, ct, map);
			return c;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object, mapped;
					if (o != null && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) { o = a.GetValue(i) as Object; if (o != null && map.TryGetValue(o, out mapped)) a.SetValue(mapped, i); }
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
				}
		}

		internal virtual object Copy() { return MemberwiseClone(); }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { if (o) Engine.Destroy(o, t); }
		public static void DestroyObject(Object o) { Destroy(o, 0); }
		public static void DestroyObject(Object o, float t) { Destroy(o, t); }
		/// <summary>
		/// This does nothing in this stub, whereas Unity keeps the object alive when another scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}
}
