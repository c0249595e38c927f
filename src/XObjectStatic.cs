using UnityEngine;
using XFramework;

/// <summary>
/// X 静态物体类。
/// 该类的 GameObject 不会随着摄像机的移动和旋转,以达到静态 3D 的效果。
/// 将该类的 Component 添加到物体上,摄像机进行移动或旋转时自身坐标不发生改变。
/// </summary>
public class XObjectStatic : MonoBehaviour
{
    private Vector3 m_originPosition;

    void Start()
    {
        m_originPosition = transform.position;
    }

    void Update()
    {
        // Rewritten every frame, undoing any movement inherited since Start.
        transform.position = m_originPosition;
    }
}
