/*
 * Shows the user agreement. The text is loaded from the userAgreement TextAsset in Resources, with
 * the game name substituted into the {gamename} placeholder. The close button hides the panel.
 * Half a second after Start, the heights of the content rect and the text rect are both set to the
 * text's preferred height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UserAgreementUI : MonoBehaviour
{
    public Button closeBtns;

    public RectTransform content;

    public Text infoText;

    public Slider loadingBar;

    void Start()
    {
        // This logs the preferred height before the agreement text is assigned.
        Debug.Log("  " + infoText.preferredHeight);
        // Resources.Load returns null when the asset is missing, and the .text access then throws.
        infoText.text = Resources.Load<TextAsset>("userAgreement").text.Replace("{gamename}", Constant.GAME_NAME);
        closeBtns.onClick.AddListener(() =>
        {
            transform.gameObject.SetActive(false);
        });

        LeanTween.delayedCall(0.5f, () =>
        {

            // The content height must match the text so that the scroll area covers the whole
            // agreement.
            Vector2 vector2 = content.sizeDelta;
            vector2.y = infoText.preferredHeight;
            content.sizeDelta = vector2;

            Vector2 newSize = infoText.GetComponent<RectTransform>().sizeDelta;
            newSize.y = infoText.preferredHeight;
            infoText.GetComponent<RectTransform>().sizeDelta = newSize;
        });
    }
}
