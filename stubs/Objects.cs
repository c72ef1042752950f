// Stand-in for the Unity engine: objects, the transform hierarchy, behaviours and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None,
        InstanceID
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// False once destroyed; a destroyed object then compares equal to null, as in Unity.
        /// </summary>
        internal virtual bool Alive => true;

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || !a.Alive;
            var bNull = b is null || !b.Alive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = Clone(original, parent);
            var root = copy as GameObject ?? ((Component)(Object)copy).gameObject;
            root.transform.position = position;
            root.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Keeps the prefab's local pose under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent);

        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued for destruction. Destroying a component or any other
            // object does nothing here, whereas Unity removes the component from its GameObject.
            if (obj is GameObject go) EngineLoop.QueueDestroy(go);
        }

        /// <summary>
        /// The sort mode is ignored and only components are searched, so asking for GameObject
        /// gives an empty array here, unlike Unity. FindFirstObjectByType below behaves the same
        /// way.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            EngineLoop.Live.SelectMany(go => go.Components).OfType<T>().ToArray();

        public static T FindFirstObjectByType<T>() where T : Object =>
            EngineLoop.Live.SelectMany(go => go.Components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Copies the whole hierarchy with every component's public fields; lists are copied, and
        /// references to objects inside the original, listeners included, point at the copies.
        /// </summary>
        static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CopyTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Only public instance fields of the component's own types are copied, and
                    // private ones never are. Unity copies serialized state instead, which
                    // includes private fields marked SerializeField and leaves out fields it
                    // cannot serialize, such as dictionaries.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(to, MapValue(field.GetValue(from), map));
                    }
                }
            }
            if (parent != null) root.transform.SetParent(parent, false);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Where(c => c is not Transform))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
                pairs.Add((component, clone));
            }
            foreach (var child in source.transform.Children.ToList())
            {
                CopyTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var mapped):
                    return mapped;
                case UnityEvent e:
                    return e.Copy(map);
                // Arrays are not generic types, so they fall through to the default case and the
                // copy shares the original's array, with references left unmapped. Unity gives the
                // copy its own array with remapped references.
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(MapValue(item, map));
                    return copy;
                // An instance of a plain serializable class is shared by original and copy here,
                // whereas Unity gives the copy its own instance.
                default:
                    return value;
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed;
        internal bool IsAsset;

        internal override bool Alive => !Destroyed;

        public GameObject gameObject => this;

        /// <summary>
        /// A Transform type among the components (RectTransform) becomes the object's transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Activator.CreateInstance(transformType);
            Attach(transform);
            EngineLoop.Register(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                Attach((Component)Activator.CreateInstance(type, true));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() =>
            GetComponent<T>() ?? transform.Children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            if (!IsAsset) EngineLoop.Register(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal override bool Alive => gameObject is not null && !gameObject.Destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform _Parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Transform parent => _Parent;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var position = this.position;
            var rotation = this.rotation;
            _Parent?.Children.Remove(this);
            _Parent = newParent;
            _Parent?.Children.Add(this);
            // Only position and rotation are kept in world space and localScale is left as it was,
            // whereas Unity also adjusts localScale so that the world scale stays the same.
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
            }
        }

        public Vector3 lossyScale => _Parent is null ? localScale : Vector3.Scale(_Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _Parent is null ? localPosition : _Parent.TransformPoint(localPosition);
            set => localPosition = _Parent is null ? value : _Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _Parent is null ? localRotation : _Parent.rotation * localRotation;
            set => localRotation = _Parent is null ? value : Quaternion.Inverse(_Parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);

        /// <summary>
        /// Runs the routine up to its first yield now; `yield return null` resumes it next frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) EngineLoop.AddCoroutine(this, routine);
            return new Coroutine();
        }
    }

    public class Coroutine
    {
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The live camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>
        /// A perspective projection: x and y run 0 to 1 across the view, z is the depth in front of
        /// the camera (negative behind it).
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var aspect = (float)Screen.width / Screen.height;
            var depth = MathF.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(0.5f + local.x / (depth * tan * aspect) * 0.5f, 0.5f + local.y / (depth * tan) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        /// <summary>
        /// The direction in world space from the camera through a screen point.
        /// </summary>
        internal Vector3 ScreenDirection(Vector2 screen)
        {
            var tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((screen.x / Screen.width - 0.5f) * 2f * tan * aspect, (screen.y / Screen.height - 0.5f) * 2f * tan, 1f);
            return (transform.rotation * local).normalized;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] _Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => _Positions[index] = position;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents => Vector3.Scale(size, transform.lossyScale) * 0.5f;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Physics
    {
        /// <summary>
        /// True when the box overlaps a box collider on one of the mask's layers.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The trigger setting is ignored, so every live box collider on a masked layer counts.
            // Unity, given Ignore, skips trigger colliders.
            foreach (var box in EngineLoop.Colliders)
            {
                if (!box.Alive || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                if (Overlap(center, halfExtents, orientation, box.transform.position, box.HalfExtents, box.transform.rotation)) return true;
            }
            return false;
        }

        /// <summary>
        /// Separating axis test of two oriented boxes.
        /// </summary>
        static bool Overlap(Vector3 ca, Vector3 ea, Quaternion ra, Vector3 cb, Vector3 eb, Quaternion rb)
        {
            var d = cb - ca;
            if (d.magnitude > ea.magnitude + eb.magnitude) return false;
            var a = new[] { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            var b = new[] { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            var axes = new List<Vector3>(a);
            axes.AddRange(b);
            foreach (var i in a)
            {
                foreach (var j in b) axes.Add(Vector3.Cross(i, j));
            }
            foreach (var axis in axes)
            {
                if (axis.magnitude < 1e-5f) continue;
                var projA = MathF.Abs(Vector3.Dot(a[0], axis)) * ea.x + MathF.Abs(Vector3.Dot(a[1], axis)) * ea.y + MathF.Abs(Vector3.Dot(a[2], axis)) * ea.z;
                var projB = MathF.Abs(Vector3.Dot(b[0], axis)) * eb.x + MathF.Abs(Vector3.Dot(b[1], axis)) * eb.y + MathF.Abs(Vector3.Dot(b[2], axis)) * eb.z;
                if (MathF.Abs(Vector3.Dot(d, axis)) > projA + projB) return false;
            }
            return true;
        }

        /// <summary>
        /// The nearest box collider that a ray hits, or null.
        /// </summary>
        internal static BoxCollider Raycast(Vector3 origin, Vector3 direction)
        {
            BoxCollider nearest = null;
            var nearestDistance = float.MaxValue;
            foreach (var box in EngineLoop.Colliders.Where(c => c.Alive))
            {
                var inverse = Quaternion.Inverse(box.transform.rotation);
                var o = inverse * (origin - box.transform.position);
                var dir = inverse * direction;
                var e = box.HalfExtents;
                float near = 0f, far = float.MaxValue;
                var hit = true;
                foreach (var (oi, di, ei) in new[] { (o.x, dir.x, e.x), (o.y, dir.y, e.y), (o.z, dir.z, e.z) })
                {
                    if (MathF.Abs(di) < 1e-9f)
                    {
                        if (MathF.Abs(oi) > ei) hit = false;
                        continue;
                    }
                    var t1 = (-ei - oi) / di;
                    var t2 = (ei - oi) / di;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (hit && near <= far && near < nearestDistance)
                {
                    nearest = box;
                    nearestDistance = near;
                }
            }
            return nearest;
        }
    }
}
