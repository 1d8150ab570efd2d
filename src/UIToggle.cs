/*
 * Each click alternately hides every listed object, remembering which were active, and restores
 * that remembered state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIToggle: MonoBehaviour
{
    public List<GameObject> uiObects;
    bool[] initialValues;
    bool isSwitch;

    void Awake()
    {
        isSwitch = false;
    }

    public void OnClick()
    {
        if (!isSwitch)
        {
            // States are captured anew on every hide, so each restore brings back the objects as
            // they were when last hidden.
            initialValues = new bool[uiObects.Count];
            for (int i = 0; i < uiObects.Count; i++)
            {

                initialValues[i] = uiObects[i].activeSelf;
                uiObects[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < uiObects.Count; i++)
            {
                uiObects[i].SetActive(initialValues[i]);
            }
        }

        isSwitch = !isSwitch;
    }
}
