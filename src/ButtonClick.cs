/*
 * Toggles or sets the active state of each listed target and then runs the Component delegates.
 * OnClick triggers this when Button_Check is true, and OnEnable triggers it when Button_Check is
 * false. OnClick also records the clicked object in shared static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ButtonClick : MonoBehaviour
{
    public bool Button_Check = true;
    /// <summary>
    /// Shared by every ButtonClick. ControlDeck.ClickDeck parses it as a card number.
    /// </summary>
    public static string current;
    public static GameObject currentObj;

    [Serializable]
    public class Data
    {
        public GameObject target;
        public bool state = true;
        /// <summary>
        /// When onoff is true the target's current activeSelf is flipped and state is ignored.
        /// </summary>
        public bool onoff = true;
    }

    public List<Data> GameObject = new List<Data>();

    public List<EventDelegate> Component = new List<EventDelegate>();

    private void OnEnable()
    {
        if (!Button_Check)
            process();
    }

    //클릭할때
    public void OnClick()
    {
        current = gameObject.name;
        currentObj = gameObject;

        if (Button_Check)
        {
            process();
        }
    }

    public void process()
    {
        foreach (Data a in GameObject)
        {
            if (a.target != null)
            {
                if (a.onoff)
                    NGUITools.SetActive(a.target, !a.target.activeSelf);
                else
                    NGUITools.SetActive(a.target, a.state);
            }
        }

        EventDelegate.Execute(Component);
    }
}
