// Stand-ins for outside assets: the SmoothFollow camera script and the minimap (bl_MiniMap,
// bl_MiniMapItem). SmoothFollow places its camera at once instead of easing; the minimap draws nothing.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float height = 5;

    // Places the camera `distance` behind the target and `height` above it, looking at it.
    void LateUpdate()
    {
        if (!target)
            return;
        transform.position = target.position;
        transform.eulerAngles = new Vector3(0, target.eulerAngles.y, 0);
        transform.Translate(new Vector3(0, height, -distance), Space.Self);
        transform.LookAt(target);
    }
}

public class bl_MiniMap : MonoBehaviour
{
    /// <summary>The object that the minimap follows.</summary>
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>The icon that this item puts on the minimap when it starts.</summary>
    public GameObject cacheItem;

    void Start()
    {
        cacheItem = new GameObject(name + " icon");
    }
}
