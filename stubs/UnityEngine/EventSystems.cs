// Stand-in for UnityEngine.EventSystems: the event system, pointer data and the handler interfaces that
// the host calls (no input module raycasting of its own).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
