/*
 * On each enable, sets the UILabel's text to GetCL(cId) and keeps the existing text when the
 * lookup is empty. Inside a UIButton, it first anchors the label to its parent.
 */
using System;
using UnityEngine;

public class LocalizationText : MonoBehaviour
{
    public int cId;

    public bool setAnchor = true;

    void OnEnable()
    {
        if (GetComponentInParent<UIButton>() && setAnchor)
        {
            UILabel l = GetComponent<UILabel>();
            // The offsets 20, 10, -20 and -10 inset the label from the parent's edges.
            l.SetAnchor(l.transform.parent.gameObject, 20, 10, -20, -10);

        }

        UILabel lb = GetComponent<UILabel>();

        string ls = GameLocalization.GetCL(cId);
        if (!String.IsNullOrEmpty(ls))
            lb.text = ls;
    }
}
