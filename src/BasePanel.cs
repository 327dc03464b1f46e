using UnityEngine;

/// <summary>
/// 所有面板的基类，UIManager 入栈/出栈时调用这些生命周期
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// 面板显示
    /// </summary>
    public virtual void OnEnter() { }

    /// <summary>
    /// 有新面板压在上面
    /// </summary>
    public virtual void OnPause() { }

    /// <summary>
    /// 上面的面板关闭，重新回到栈顶
    /// </summary>
    public virtual void OnResume() { }

    /// <summary>
    /// 面板关闭
    /// </summary>
    public virtual void OnExit() { }
}
