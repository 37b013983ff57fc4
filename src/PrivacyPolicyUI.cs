/*
 * Shows the privacy policy text, with the game name filled in, in a scrollable panel and hides the
 * panel when its close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{

    public Button closeBtns;
    public RectTransform content;
    public Text infoText;
    public Slider loadingBar;


    private void Start()
    {
        Debug.Log("  "+infoText.preferredHeight);
        infoText.text = Resources.Load<TextAsset>("privacyPolicy").text.Replace("{gamename}",Constant.GAME_NAME);

        closeBtns.onClick.AddListener(() => {
           gameObject.SetActive(false);
        });

        // Half a second later the content and text heights are set to the text's preferredHeight,
        // so the scroll area spans the whole policy.
        LeanTween.delayedCall(0.5f,()=>{
            Vector2 v2 = content.sizeDelta;
            v2.y = infoText.preferredHeight;

            content.sizeDelta = v2;
            
            Vector2 v3 = infoText.GetComponent<RectTransform>().sizeDelta;            
            v3.y = infoText.preferredHeight;
            infoText.GetComponent<RectTransform>().sizeDelta = v3;
        });



    }


}
