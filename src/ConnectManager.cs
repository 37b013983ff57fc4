/*
 * Sends game requests through NetUtils and routes each reply into GameMain and GameCtrl. Each
 * method posts one endpoint path from Constant with a typed request and response. On success it
 * refreshes game data or opens a result screen, and on failure it opens a toast or the error
 * screen. The static instance is set only by Init, not in Awake, so GetInstance returns null until
 * something calls Init.
 */
using DG.Tweening;
using UnityEngine;


public class ConnectManager : MonoBehaviour
{
    private static ConnectManager instance;

    /// <summary>
    /// Returns null before Init, and a second Init from another component replaces the reference.
    /// </summary>
    public static ConnectManager GetInstance()
    {
        return instance;
    }

    public void Init()
    {
        instance = this;
    }

    void Start()
    {
        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Replaces GameMain's game data with the data returned for the posted request. On failure the
    /// error value is shown as a toast, and the game data is left unchanged.
    /// </summary>
    public void PromptItemAdd(ItemAddC2S data)
    {
        // The type arguments give the request and response types. The first lambda receives the
        // parsed response and the second receives the error.
        NetUtils.Instance.PostRequest<ItemAddC2S, GameInfoS2C>(Constant.ITEM_ADD,
                                                                                          data,
                                                                                          res =>
                                                                                          {
                                                                                              GameMain.GetInstance().RefreshGameData(res.data);
                                                                                          },
                                                                                          error =>
                                                                                          {
                                                                                              GameCtrl.GetInstance().OpenToastUI(error);
                                                                                          });
    }

    public void GameWin(int id)
    {
        Debug.Log("-----------------------------GameWin server id " + id);
        // The stage is read from GameMain when the request is built, so it is the stage current at
        // the moment of the win, not when the reply arrives.
        NetUtils.Instance.PostRequest<GameWinC2S, GameWinS2C>(Constant.GAME_WIN,
                                                                                    new GameWinC2S()
                                                                                    {
                                                                                        id = id,
                                                                                        stage = GameMain.GetInstance().Stage
                                                                                    },
                                                                                          res =>
                                                                                          {
                                                                                              Debug.Log("-----------------------------res " + res);
                                                                                              // The success screen opens 0.4 s after the reply
                                                                                              // instead of at once. isApprove is read when the
                                                                                              // delay ends and chooses the simple screen over the
                                                                                              // full one.
                                                                                              LeanTween.delayedCall(0.4f, () =>
                                                                                              {
                                                                                                  if (GameMain.GetInstance().isApprove)
                                                                                                  {
                                                                                                      GameCtrl.GetInstance().OpenSimpleSuccessUI(res.data);
                                                                                                  }
                                                                                                  else
                                                                                                  {
                                                                                                      GameCtrl.GetInstance().OpenSuccessUI(res.data);
                                                                                                  }
                                                                                              });
                                                                                          },
                                                                                          error =>
                                                                                          {
                                                                                              GameCtrl.GetInstance().OpenToastUI(error);
                                                                                          });
    }

    public void LoadGameData()
    {
        NetUtils.Instance.PostRequest<NetMessageC2S, GameInfoS2C>(Constant.GAME_DATA,
                                                                                          new NetMessageC2S(),
                                                                                          res =>
                                                                                          {
                                                                                              // Data is refreshed first and RefreshAllUICallBack
                                                                                              // runs second, so the UI refresh happens after
                                                                                              // GameMain holds the new data.
                                                                                              GameMain.GetInstance().RefreshGameData(res.data);
                                                                                              GameMain.GetInstance().RefreshAllUICallBack();
                                                                                          },
                                                                                          error =>
                                                                                          {
                                                                                              // Unlike the other two requests, a failure here
                                                                                              // opens the error screen without passing the error,
                                                                                              // instead of showing a toast.
                                                                                              GameCtrl.GetInstance().OpenErrorUI();
                                                                                          });
    }
}
