using UnityEngine;

/// <summary>
/// The mountain's fight state; damage numbers rise to an hpUp point and fall to the hpDown point of
/// the same index.
/// </summary>
public class MountainCtr : MonoBehaviour
{
    public static MountainCtr instance;
    public bool isFinal = false;        // 最终关
    public bool isUsing = false;        // 技能使用中
    public bool isCalculate = false;
    public Vector3[] hpUp;
    public Vector3[] hpDown;

    void Awake()
    {
        instance = this;
    }
}
