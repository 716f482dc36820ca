/*
 * Relays move events to subscribed listeners while the Controller singleton reports IsEnabled, and
 * hands returnObject to the second delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiMoveHandler : MonoBehaviour, IMoveHandler
{
    public delegate void OnMoveHandler(AxisEventData eventData);
    public delegate void OnMoveGameObjectHandler(AxisEventData eventData, GameObject go);

    /// <summary>
    /// Both delegates start as empty lambdas so they can be invoked with no subscribers; adding
    /// listeners with += keeps that default in place.
    /// </summary>
    public              OnMoveHandler        onMoveEvent = new OnMoveHandler(a => { });
    public              OnMoveGameObjectHandler  onMoveGameObjectEvent = new OnMoveGameObjectHandler((a, b) => { });


    public              GameObject              returnObject;

    public void OnMove(AxisEventData eventData)
    {
        if(Singleton<Controller>.Instance.IsEnabled)
        {
            onMoveEvent(eventData);
            onMoveGameObjectEvent(eventData, returnObject);
        }
    }
}
