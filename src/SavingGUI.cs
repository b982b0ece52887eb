/*
 * Shows a localized saving label that fades in, then adds three dots on real-time delays so it
 * still runs while the game is paused. It fades out about 2.25 seconds after being enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavingGUI : MonoBehaviour {

    public UILabel tUiLabel;

    void OnEnable() {
        tUiLabel = GetComponentInChildren<UILabel>();
        tUiLabel.text = GameLocalization.GetCL(65);
        TweenAlpha.Begin(gameObject, 0.5f, 1).PlayForward();
        StartCoroutine("AddDots");

    }
    public IEnumerator AddDots()
    {
        yield return new WaitForSecondsRealtime(0.75f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.5f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.5f);
        tUiLabel.text = tUiLabel.text + ".";
        yield return new WaitForSecondsRealtime(0.5f);
        TweenAlpha.Begin(gameObject, 0.25f, 0f).PlayForward();
    }
}
