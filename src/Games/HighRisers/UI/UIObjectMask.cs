/*
 * Exposes this object's GraphicRaycaster through a static Instance, fetching the component on
 * first access and caching it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObjectMask : MonoBehaviour
{
    public static UIObjectMask Instance;
    GraphicRaycaster _graphicRaycaster;
    public GraphicRaycaster GraphicRaycaster
    {
        get
        {
            if (_graphicRaycaster == null)
            {
                _graphicRaycaster = GetComponent<GraphicRaycaster>();
            }
            return _graphicRaycaster;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

}
