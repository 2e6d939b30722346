// Stand-in for the engine's Instantiate (UnityEngine): deep copy of a GameObject tree with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// Clones the game object (or the component's game object) with its children. Serialized fields
		/// are copied by value; references to objects inside the copied tree point at the copies.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject;
			if (root == null && original is Component) root = ((Component)original).gameObject;
			if (root == null) {
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(root, null, map, pairs);
			clone.activeSelfFlag = false;
			clone.name = root.name + "(Clone)";
			clone.transform.localPosition = position ?? root.transform.position;
			clone.transform.localRotation = rotation ?? root.transform.rotation;
			foreach (var pair in pairs)
				foreach (FieldInfo f in SerializedFields(pair.Key.GetType())) {
					bool ok;
					object value = Copy(f.GetValue(pair.Key), map, 0, out ok);
					if (ok) f.SetValue(pair.Value, value);
				}
			clone.activeSelfFlag = root.activeSelfFlag;
			if (clone.activeSelfFlag && !EngineHost.Building)
				Lifecycle.Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject go = new GameObject(source.name, false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.layer = source.layer;
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			t.SetParentRaw(parent);
			foreach (Component c in source.components.ToArray()) {
				if (c is Transform || c.isDestroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).SetEnabledRaw(((Behaviour)c).enabled);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.children.ToArray())
				CloneTree(child.gameObject, t, map, pairs);
			go.activeSelfFlag = source.activeSelfFlag;
			return go;
		}

		/// <summary>Fields the engine serializes: public ones and [SerializeField] ones of serializable types.</summary>
		internal static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			// Any struct counts as serializable here, so a field holding a custom struct without
			// [Serializable] is still copied; Unity serializes such a struct only when it is
			// marked [Serializable].
			if (t.IsValueType) return true;
			// Every plain reference type from UnityEngine is left out here, whereas Unity does
			// serialize some of its own non-Object classes, such as AnimationCurve, Gradient and
			// GUIStyle.
			return t.IsSerializable && !SystemType(t);
		}

		static bool SystemType(Type t) { return t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace == "UnityEngine"); }

		static object Copy(object value, Dictionary<Object, Object> map, int depth, out bool ok) {
			ok = true;
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && (!t.IsSerializable || SystemType(t)))) return value;
			if (value is Array) {
				Array a = (Array)value, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1, out ok), i);
				ok = true;
				return copy;
			}
			if (value is IList && t.IsGenericType) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(Copy(item, map, depth + 1, out ok));
				ok = true;
				return list;
			}
			if (depth > 7 || !Serializable(t)) { ok = depth > 7; return null; }
			object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in SerializedFields(t)) {
				bool fieldOk;
				object v = Copy(f.GetValue(value), map, depth + 1, out fieldOk);
				if (fieldOk) f.SetValue(result, v);
			}
			return result;
		}
	}
}
