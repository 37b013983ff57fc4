/*
 * Plays UI reward effects and looping button animations with LeanTween. The singleton reference is
 * set in Awake, so GetInstance returns null until then. Coin flights send six copies of one prefab
 * from a reward image to the gold icon or the pool button and fire one callback after the sixth
 * landing. Floating "+N" texts are placed, faded through a CanvasGroup by the shared FadeIn and
 * FadeOut helpers, and destroyed. Looping animations restart from their own tween callbacks and
 * stop when every tween on the object is cancelled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EffectsManager : MonoBehaviour
{
    public GameObject effectPool;
    
    public GameObject effectGroup;

    public GameObject addPoolGoldPrf;
    public GameObject goldToPoolEffectPrf;

    public GameObject flyGoldPrf;

    float flyAnimaTime = 1f;
    float maxR = 150;
    float minR = -150;
    /// <summary>
    /// Reused for each coin, which gets its own random shift of up to 150 units on x and y in local
    /// space.
    /// </summary>
    Vector3 rV = new Vector3();

    private static EffectsManager instance;

    public static EffectsManager GetInstance() 
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }

    float tempT = 0;
    /// <summary>
    /// goldRate splits six coins: 0.5 gives (int)3, so three go to the gold icon and three to the
    /// pool button, and a rate yielding less than one still sends one to the gold icon. The shared
    /// counter n fires onComplete at six arrivals.
    /// </summary>
    public void FlyGoldAndPoolGold(GameObject rewardImage, float goldRate = 1f, Action onComplete = null)
    {
        int n = 0;
        int objN = 6;
        int goldObjN = (int)(objN * goldRate);
        if (goldObjN <= 0)
        {
            goldObjN = 1;
        }

        Debug.Log("--------------------------goldObjN  " + goldObjN + "   objN "+ (objN - goldObjN));

        for (int i=0; i < goldObjN; i++)
        {
            // Gold-icon coins take 0.8 to 1 s and pool coins 1.1 to 1.2 s, so pool coins land
            // last.
            tempT = flyAnimaTime * UnityEngine.Random.Range(0.8f, 1f);
            GameObject tempObj = UnityEngine.Object.Instantiate(flyGoldPrf, effectGroup.transform);

            rV.x = UnityEngine.Random.Range(minR, maxR);
            rV.y = UnityEngine.Random.Range(minR, maxR);
            rV.z = 0;
            tempObj.transform.position = rewardImage.transform.position;
            tempObj.transform.localPosition += rV;

            LeanTween.scale(tempObj, Vector3.one * 0.8f, tempT);
            LeanTween.move(tempObj, GameMain.GetInstance().goldIcon.transform.position, tempT)
                .setOnComplete(delegate {
                    UnityEngine.Object.Destroy(tempObj);
                    if (++n == objN )onComplete?.Invoke();
                }).setEaseInBack();
        }
        for (int i = 0; i < objN - goldObjN; i++)
        {
            tempT = flyAnimaTime * UnityEngine.Random.Range(1.1f, 1.2f);
            GameObject tempObj = UnityEngine.Object.Instantiate(flyGoldPrf, effectGroup.transform);

            rV.x = UnityEngine.Random.Range(minR, maxR);
            rV.y = UnityEngine.Random.Range(minR, maxR);
            rV.z = 0;
            tempObj.transform.position = rewardImage.transform.position;
            tempObj.transform.localPosition += rV;

            LeanTween.scale(tempObj, Vector3.one * 0.8f, tempT);
            LeanTween.move(tempObj, GameMain.GetInstance().poolGoldBtn.transform.position, tempT)
                .setOnComplete(delegate {
                    UnityEngine.Object.Destroy(tempObj);
                    if (++n == objN) onComplete?.Invoke();
                }).setEaseInBack();
        }

    }

    public void ShowAddPoolGoldText(Vector3 wP, int num,Action onComplete = null)
    {
        if (num <= 0)
        {
            return;
        }
        // The text ends up 60 units left and 100 up from wP in local space, hidden at alpha 0 by
        // the added CanvasGroup.
        GameObject tempObj = UnityEngine.Object.Instantiate(addPoolGoldPrf, effectGroup.transform);
        tempObj.GetComponentInChildren<Text>().text = "+"+ num.ToString()+"金币";
        tempObj.transform.position = wP;


        tempObj.transform.localPosition = tempObj.transform.localPosition+Vector3.right* -60f+ Vector3.up*50;
        Vector3 lP = tempObj.transform.localPosition;
        lP.y += 50;
        tempObj.transform.localPosition = lP;

        tempObj.AddComponent<CanvasGroup>().alpha = 0;

        // After 0.3 s it fades in over 0.2 s, then sinks 60 units while fading out over 0.5 s, and
        // is destroyed before onComplete runs.
        LeanTween.delayedCall(0.3f, delegate
        {
            tempObj.SetActive(true);
            FadeIn(tempObj, 0.2f, delegate {

                tempObj.LeanMoveLocalY(lP.y-60 , 0.5f) ;

                FadeOut(tempObj, 0.5f, delegate {
                    UnityEngine.Object.Destroy(tempObj);
                    onComplete?.Invoke();
                });


            });

        });






    }

    /// <summary>
    /// fromF is the starting alpha here, and the fade ends at 1. A CanvasGroup is added when missing.
    /// </summary>
    public static LTDescr FadeIn(GameObject obj, float time, Action callBack = null, float fromF = 0)
    {
        CanvasGroup cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
        {
            cGroup = obj.AddComponent<CanvasGroup>();
        }

        return LeanTween.value(obj, (val) =>{
            cGroup.alpha = val;
        }, fromF, 1, time).setEaseOutQuart().setOnComplete(()=>
        {
            if (callBack != null)
            {
                callBack();
            }
        });
    }
    /// <summary>
    /// Alpha goes from 1 to toF, overriding whatever alpha the object had.
    /// </summary>
    public static LTDescr FadeOut(GameObject obj, float time, Action callBack=null, float toF = 0)
    {
        CanvasGroup cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
        {
            cGroup = obj.AddComponent<CanvasGroup>();
        }

        return  LeanTween.value(obj, (val) => {
            cGroup.alpha = val;
        }, 1, toF, time).setEaseOutQuart().setOnComplete(() =>
        {
            if (callBack != null)
            {
                callBack();
            }
        });

    }

    public void ShowPraiseAddCoinEffect(Transform t, float num,Action onComplete)
    {
        // Shifted 40 right and 90 up, the text drifts down 30 while fading in over 1.5 s and is
        // destroyed once fully visible.
        GameObject tempObj = GameObject.Instantiate(goldToPoolEffectPrf, t.parent);

        tempObj.GetComponentInChildren<Text>().text = "<color=#000000>+"+ num.ToString() + "金币</color>";
        tempObj.transform.position = t.position;

        Vector3 v = tempObj.transform.localPosition;
        v.x += 40;
        v.y += 90;
        tempObj.transform.localPosition = v;
        tempObj.LeanMoveLocalY(v.y -30, 1.5f);

        FadeIn(tempObj, 1.5f, ()=>{
            GameObject.Destroy(tempObj);
            if (onComplete != null) onComplete();
        });

    }

    ///////////////////按钮通用动画///////////////////////
    /// <summary>
    /// 开启按钮放大缩小动画效果
    /// </summary>
    public void PlayBtnScaleAnima(GameObject obj) {
        // Each half takes 0.75 s and the second calls this method again, so the pulse repeats
        // until the tweens are cancelled.
        LeanTween.scale(
            obj, 
            Vector3.one * 0.9f, 
            0.75f
        )
            .setOnComplete(() => {
                LeanTween.scale(
                    obj, 
                    Vector3.one * 1f, 
                    0.75f
                )
                    .setOnComplete(() => {
                        PlayBtnScaleAnima(obj);
                    });
            });
    }
    /// <summary>
    /// 停止按钮放大缩小动画效果
    /// </summary>
    public void StopBtnScaleAnima(GameObject obj) {
        // Cancels every LeanTween tween on the object, not only the pulse, and leaves the scale
        // where it stopped.
        LeanTween.cancel(obj);
    }

    float shakingV = 0.2f;
    float shakingAngle = 15f;

    public void StartShakingAnimation(Transform transformBtnIcon)
    {
        if (transformBtnIcon == null)
        {
            return;
        }
        // Stopping first keeps two loops off one icon. The swing goes to -15, +15, -15 and 0
        // degrees in 0.6 s, then waits 2 s before restarting; the wait is bound to the icon, so
        // cancelling ends the loop.
        StopShakingAnimation(transformBtnIcon);
        LeanTween.rotateZ(transformBtnIcon.gameObject, -shakingAngle, shakingV * 0.5f).setOnComplete(() => {
            LeanTween.rotateZ(transformBtnIcon.gameObject, shakingAngle, shakingV).setOnComplete(() => {
                LeanTween.rotateZ(transformBtnIcon.gameObject, -shakingAngle, shakingV).setOnComplete(() => {

                    LeanTween.rotateZ(transformBtnIcon.gameObject, 0, shakingV * 0.5f).setOnComplete(() => {
                        LeanTween.delayedCall(transformBtnIcon.gameObject, 2, () => {
                            StartShakingAnimation(transformBtnIcon);
                        });
                    });
                });
            });

        });

    }
    public void StopShakingAnimation(Transform transformBtnIcon)
    {
        if (transformBtnIcon == null)
        {
            return;
        }
        LeanTween.cancel(transformBtnIcon.gameObject);
        // Resets the world rotation, undoing any tilt left mid-swing.
        transformBtnIcon.gameObject.transform.rotation = Quaternion.identity;

    }

}
