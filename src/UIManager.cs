/*
 * Keeps one cached instance per panel type, created on first request from a Resources prefab under
 * GameRoot's Canvas/UIRoot, plus a stack of the panels being shown. PushPanel pauses the current
 * top, then pushes and enters the new panel. PopPanel exits the top and resumes the one below.
 * PopAllPanel exits every stacked panel and resumes none.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板管理：面板从 Resources/UIPanel/ 加载一次后放在 UIRoot 下保留，用栈管理显示顺序
/// </summary>
public class UIManager
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();

    /// <summary>
    /// 暂停栈顶面板，显示新面板并入栈
    /// </summary>
    public BasePanel PushPanel(UIPanelType panelType, object x = null)
    {
        BasePanel panel = GetPanel(panelType);
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }
        // 先入栈再 OnEnter：OnEnter 里弹出的面板（失败结算的金币面板）压在它上面，关闭时弹出的是自己
        panelStack.Push(panel);
        panel.OnEnter();
        return panel;
    }

    /// <summary>
    /// 关闭栈顶面板，恢复下一个
    /// </summary>
    public void PopPanel()
    {
        if (panelStack.Count <= 0)
        {
            return;
        }
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }

    public void PopAllPanel()
    {
        while (panelStack.Count > 0)
        {
            panelStack.Pop().OnExit();
        }
    }

    public bool isCurPanel(BasePanel panel)
    {
        // Compares by reference with the top only, so a panel that is open but covered gives
        // false.
        return panelStack.Count > 0 && panelStack.Peek() == panel;
    }

    private BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel;
        if (panelDict.TryGetValue(panelType, out panel))
        {
            return panel;
        }
        // For example, UIPanelType.TaskPanel loads the prefab at UIPanel/TaskPanel.
        GameObject panelObj = GameObject.Instantiate(Resources.Load<GameObject>("UIPanel/" + panelType));
        // Passing false for worldPositionStays keeps the prefab's local layout relative to UIRoot
        // instead of its world position.
        panelObj.transform.SetParent(GameRoot.Instance.transform.Find("Canvas/UIRoot"), false);
        panel = panelObj.GetComponent<BasePanel>();
        panelDict[panelType] = panel;
        return panel;
    }
}
