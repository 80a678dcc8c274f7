// Stand-in for Unity's UnityEngine.Object, Component, Behaviour, MonoBehaviour, GameObject (engine not available here): called members only.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
    }
    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }
    public sealed class GameObject : Object
    {
        public Transform transform { get; internal set; }
    }
    public class Transform : Component { }
}
