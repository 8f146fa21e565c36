/*
 * Shrinks its object uniformly by width/height × 960 / 640 on screens narrower than 2:3, and
 * otherwise keeps a scale of 1. It runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]

/// <summary>
/// 挂到场景中的UICamera对象上,适应不同屏幕
/// </summary>
public class Ratio : MonoBehaviour
{
    void Awake()
    {
        float ratio = (float)Screen.width / Screen.height;
        if (ratio > 1.0f * 2 / 3)
        {
            transform.localScale = Vector3.one;
        }
        else
        {
            transform.localScale = Vector3.one * ratio  * 960 / 640;
        }
    }
}
