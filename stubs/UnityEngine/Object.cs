// Stand-in of the Unity engine: objects, components, and the messages Unity sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
#pragma warning disable 660, 661
	/// <summary>
	/// In this stub a ScriptableObject or any other Object that is neither a GameObject nor a
	/// Component throws InvalidCastException in Instantiate, whereas Unity copies it.
	/// </summary>
	public class Object
	{
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		/// <summary>
		/// Copies a GameObject, or the GameObject of a component, with its children; references
		/// inside the copied tree point at the copies.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = source.Clone(null, map);
			clone.name += "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				Serializer.CopyFields(pair.Key, pair.Value, map);
			clone.Awaken();
			return map[original];
		}

		/// <summary>
		/// Destroy acts at once here, removing the object in the same call and sending no OnDestroy
		/// or OnDisable, whereas Unity delays destruction until after the current Update loop and
		/// sends those messages.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else if (obj is GameObject gameObject)
			{
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				foreach (var g in gameObject.Hierarchy().ToArray())
				{
					GameObject.all.Remove(g);
					g.destroyed = true;
					g.components.ForEach(c => c.destroyed = true);
				}
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Kept through Application.LoadLevel.
		/// </summary>
		internal bool keep;
		/// <summary>
		/// A prefab: it never runs, and Instantiate makes working copies of it.
		/// </summary>
		internal bool asset;

		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public bool activeInHierarchy
		{
			get { return activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// A Transform type in components (RectTransform) becomes the object's transform.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)Serializer.Create(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			transform.gameObject = this;
			this.components.Add(transform);
			all.Add(this);
		}

		/// <summary>
		/// SetActive(true) sends only Awake here, and SetActive(false) sends nothing, whereas Unity
		/// also sends OnEnable on activation and OnDisable on deactivation.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				Awaken();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);
			var component = (Component)Serializer.Create(type);
			component.gameObject = this;
			Serializer.Fill(component);
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour script)
				script.Awaken();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		internal IEnumerable<T> ActiveComponentsInChildren<T>()
		{
			return Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
		}

		/// <summary>
		/// Gives Awake to the scripts that are now active and have not had it.
		/// </summary>
		internal void Awaken()
		{
			foreach (var script in ActiveComponentsInChildren<MonoBehaviour>().ToArray())
				if (!script.destroyed)
					script.Awaken();
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (var component in components.Where(c => !(c is Transform)))
			{
				var clone = (Component)Serializer.Create(component.GetType());
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (var child in transform.children.ToArray())
				child.gameObject.Clone(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.ActiveComponentsInChildren<T>().FirstOrDefault();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>
		/// The offset from the parent; children follow their parent's position.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// In this stub the world position is only the sum of the local offsets, with rotation
			// and localScale playing no part, whereas Unity applies each parent's rotation and
			// scale too.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		internal void Awaken()
		{
			if (awoken)
				return;
			awoken = true;
			Send("Awake");
		}

		/// <summary>
		/// Calls the script's method of that name, private or public, if it has one.
		/// </summary>
		internal void Send(string message, params object[] args)
		{
			var key = (GetType(), message);
			if (!messages.TryGetValue(key, out var method))
				messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return;
			try
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	/// <summary>
	/// What Unity's serializer does to the fields of a new or copied component.
	/// </summary>
	static class Serializer
	{
		internal static object Create(Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null; type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
						yield return field;
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
		}

		/// <summary>
		/// A null serialized list, array or [Serializable] class gets an empty instance.
		/// </summary>
		internal static void Fill(object target)
		{
			foreach (var field in Fields(target.GetType()))
			{
				if (field.GetValue(target) != null)
					continue;
				if (field.FieldType.IsArray)
					field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
				else if (IsSerializableClass(field.FieldType))
				{
					var value = Create(field.FieldType);
					Fill(value);
					field.SetValue(target, value);
				}
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var field in Fields(from.GetType()))
				field.SetValue(to, Copy(field.GetValue(from), map));
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
				return map.TryGetValue(obj, out var copy) ? copy : obj;
			if (value is Array array)
			{
				var items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					items.SetValue(Copy(array.GetValue(i), map), i);
				return items;
			}
			if (value is IList list)
			{
				var items = (IList)Create(value.GetType());
				foreach (var item in list)
					items.Add(Copy(item, map));
				return items;
			}
			if (value != null && IsSerializableClass(value.GetType()))
			{
				var copy = Create(value.GetType());
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
