// Stand-in for UnityEngine.Object: Unity's null for destroyed objects, Instantiate and Destroy.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This stub copies only the object's own components, not its children, and ignores the
        /// rotation, unlike Unity, which clones the whole hierarchy with that rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.localPosition = position;
            copy.transform.localScale = source.transform.localScale;
            copy.SetActive(source.activeSelf);
            foreach (Component component in source.components)
            {
                copy.components.Add(component.CloneFor(copy));
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Object.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineLoop.destroys.Add((obj, Time.time + t));
        }

        internal virtual void DestroyNow()
        {
            this.destroyed = true;
        }
    }
}
