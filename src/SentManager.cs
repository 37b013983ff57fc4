/*
 * MonoBehaviour singleton: GetInstance returns null until Init has run on some instance. It
 * forwards native messages to NativeAsyncApi and loads sprites from URLs with the legacy WWW
 * class. It also merges ad revenue fields into request objects through a JObject round trip. The
 * Get* methods return fixed strings or a random number, which are used as defaults for those
 * fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using Newtonsoft.Json.Linq;

using Newtonsoft.Json;

public class SentManager : MonoBehaviour
{
    private static SentManager instance;

    public static SentManager GetInstance()
    {
        return instance;
    }

    public void Init()
    {
        // Gives the GameObject a fixed name, then stores this instance. Calling Init on a second
        // object replaces the stored instance.
        this.name = "SentManager";
        instance = this;
    }

    public void LoadImageByURL(string url, Action<Sprite> onComplete)
    {
        this.StartCoroutine(LoadStart(url, onComplete));
    }

    IEnumerator LoadStart(string url, Action<Sprite> onComplete)
    {
        double startTime = Time.time;
        using WWW www = new WWW(url);
        yield return www;
        // WWW reports success as a null or empty error string. On failure, onComplete gets null.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            var texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            if (onComplete != null)
            {
                onComplete(sprite);
            }
            // startTime is reused to hold the elapsed time, which is logged in seconds rather than
            // milliseconds.
            startTime = Time.time - startTime;
            Debug.Log("WWW加载用时:" + startTime);
        }
        else if (onComplete != null)
        {
            onComplete(null);
        }
    }

    public void OnMessageReceive(params object[] args)
    {
        // All arguments are passed through unchanged to NativeAsyncApi.OnMessageReceives.
        NativeAsyncApi.Instance.OnMessageReceives(args);
    }




    // 为Res添加新的数据
     static public T AddEcpmsData<T>(T res, RewardAdCbData adData)
    {
        
        // T must be serializable by JsonUtility. Fields that T does not declare are dropped when
        // converting back, so ecpm and the platform fields survive only if T has them.
        JObject newData = JObject.Parse(UnityEngine.JsonUtility.ToJson(res));
        
        Constant.SetField(ref newData, "ecpm", adData.ecpm);
        Constant.SetField(ref newData, "sub_ad_platform", adData.sub_ad_platform);
        Constant.SetField(ref newData, "ad_platform", adData.ad_platform);
       
         return UnityEngine.JsonUtility.FromJson<T>(newData.ToString());

    }
    private static JObject GetDefaultEcpmsData(JObject data)
    {
        Debug.Log($"-------------- data ecpm  {data[("ecpm")]}");
        // Fills five fields from this class's getters, calling GetInstance each time, so Init must
        // have run first.
        Constant.SetField(ref data, "ecpm", SentManager.GetInstance().GetECPM());
        Constant.SetField(ref data, "sub_ad_platform", SentManager.GetInstance().GetSubAdPlatform());
        Constant.SetField(ref data, "plan", SentManager.GetInstance().GetPlan());
        Constant.SetField(ref data, "ad_platform", SentManager.GetInstance().GetAdPlatform());
        Constant.SetField(ref data, "group", SentManager.GetInstance().GetGroup());
       
        return data;
    }
    public int GetECPM()
    {
        // The integer overload of Range excludes its upper bound, so the result is between 10 and
        // 99.
        return UnityEngine.Random.Range(10, 100);
    }
    public string GetPlan()
    {
        return "common_test";
    }
    public string GetSubAdPlatform()
    {
        return "common_test";
    }
    public string GetAdPlatform()
    {
        return "ylb";
    }
    public string GetGroup()
    {
        return "common";
    }
}
