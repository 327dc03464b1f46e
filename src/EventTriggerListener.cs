/*
 * Lets any object pass pointer clicks to code: GetListener returns the object's listener, adding
 * one the first time, and OnPointerClick hands the clicked object to whatever onClick holds.
 * ClearOnClickEvent drops every subscribed callback at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击事件监听，挂在任意物体上，点击时把物体传给 onClick
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject> onClick;

    /// <summary>
    /// 获取物体上的监听，没有就添加一个
    /// </summary>
    public static EventTriggerListener GetListener(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void ClearOnClickEvent()
    {
        onClick = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
