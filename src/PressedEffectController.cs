/*
 * Gives a Selectable a sprite-swap press look and hides a list of objects while it is held. Start
 * sets the transition and sprites, then adds an EventTrigger with PointerDown, PointerUp and
 * PointerClick entries. Down hides every object in disableObjects, and up or click shows them
 * again.
 */
using Welrinor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressedEffectController : MonoBehaviour
{
    [Header("All the objects that gonna disable when pressed")]
    [SerializeField]
    private List<GameObject> disableObjects;
    [SerializeField]
    private Sprite normalSprite;
    [SerializeField]
    private Sprite pressedSprite;

    [SerializeField]
    private Selectable selectable;

    private void Start()
    {
        // Without a Selectable nothing is set up, so this object gets no sprite swap and no
        // pointer handlers.
        if(selectable==null)
        {
            Debug.Log("Error not able to intract with it");
            return;
        }

        selectable.transition = Selectable.Transition.SpriteSwap;

        // Highlighted and disabled states reuse the normal sprite, so only the pressed state
        // changes the look.
        SpriteState spriteState = new SpriteState() { disabledSprite = normalSprite, pressedSprite = pressedSprite, highlightedSprite = normalSprite };
        selectable.spriteState = spriteState;

        // The entries go on a freshly added EventTrigger rather than on one already on the object.
        EventTrigger eventTrigger = this.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry eventOnPointerClick = new EventTrigger.Entry();

        eventOnPointerClick.eventID = EventTriggerType.PointerClick;

        // Click shows the objects again, as PointerUp does; PointerUp fires before PointerClick.
        eventOnPointerClick.callback.AddListener((data) => { OnPointerClickDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(eventOnPointerClick);


        EventTrigger.Entry eventOnPointerDown = new EventTrigger.Entry();
        eventOnPointerDown.eventID = EventTriggerType.PointerDown;

        eventOnPointerDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(eventOnPointerDown);


        EventTrigger.Entry eventOnPointerUp = new EventTrigger.Entry();
        eventOnPointerUp.eventID = EventTriggerType.PointerUp;
        eventOnPointerUp.callback.AddListener((data) => { OnPointerUpDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(eventOnPointerUp);
    }

    private void OnPointerClickDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(true));
    }

    private void OnPointerDownDelegate(PointerEventData data)
    {
        // Every list entry must be non-null, since ForEach calls SetActive on each one without a
        // check.
        disableObjects.ForEach(x => x.SetActive(false));
    }

    private void OnPointerEnterDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(false));
    }

    private void OnPointerUpDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(true));
    }

    private void OnPointerExitDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(true));
    }
}
