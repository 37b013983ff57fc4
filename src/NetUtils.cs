/*
 * Network helper singleton with two separate paths. POST requests are not sent over HTTP from
 * Unity. Instead, AndroidPostRequest registers the callbacks with NativeAsyncApi and gets back a
 * handler key. It then sends the route, key and payload as one JSON message to
 * UnityBridge.postMessage, and the replies come back into NativeAsyncApi. The other POST overloads
 * and the Task wrappers only narrow or adapt that one call. Images, uploads and downloads instead
 * use UnityWebRequest in coroutines, and each reports through its own callbacks.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;


public class NetUtils : BaseSingleton<NetUtils> {

    const string TAG = "【NetUtils】";

    #region REQUEST METHOD

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * data: 要发送的数据, 是一个json对象, 基类是NetMessageC2S. 
     *       示例: var data = new FakeGameRequest(); // FakeGameRequest继承自NetMessageC2S
     *             data.amount = 10000;
     *             data.times = 10;
     *             data.min = 100;
     *             data.pond_type = "default";
     * cbSuccess: 请求成功后会触发此回调
     * cbFail: 请求失败后会触发此回调
     */
    public Task<NetMessageS2C<TS2C>> PostRequestAsync<TC2S, TS2C>(string uri, TC2S data) where TC2S: NetMessageC2S {
        // Adapts the callback API to a Task. Success resolves with the response, and failure also
        // resolves, but with null instead of an exception. Awaiting code must null-check the
        // result and cannot see the error text. TrySetResult ignores any second callback.
        var taskSource = new TaskCompletionSource<NetMessageS2C<TS2C>>();
        PostRequest<TC2S, TS2C>(uri, data, res => {
            taskSource.TrySetResult(res);
        }, err => {
            taskSource.TrySetResult(null);
        });
        return taskSource.Task;
    }

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * cbSuccess: 请求成功后会触发此回调
     * cbFail: 请求失败后会触发此回调
     */
    public Task<NetMessageS2C<TS2C>> PostRequestAsync<TS2C>(string uri) {
        // Same adaptation as above, for requests with no payload.
        var taskSource = new TaskCompletionSource<NetMessageS2C<TS2C>>();
        PostRequest<TS2C>(uri, res => {
            taskSource.TrySetResult(res);
        }, err => {
            taskSource.TrySetResult(null);
        });
        return taskSource.Task;
    }

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * data: 要发送的数据, 是一个json对象, 基类是NetMessageC2S. 
     *       示例: var data = new FakeGameRequest(); // FakeGameRequest继承自NetMessageC2S
     *             data.amount = 10000;
     *             data.times = 10;
     *             data.min = 100;
     *             data.pond_type = "default";
     * cbSuccess: 请求成功后会触发此回调
     * cbFail: 请求失败后会触发此回调
     */
    public void PostRequest<TC2S, TS2C>(string uri, TC2S data, Action<NetMessageS2C<TS2C>> cbSuccess, Action<string> cbFail = null) where TC2S: NetMessageC2S {
        // Every PostRequest overload ends in AndroidPostRequest, and there is no platform branch.
        // These calls therefore rely on the Android bridge.
        AndroidPostRequest<TC2S, TS2C>(uri, data, cbSuccess, cbFail);
    }

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * cbSuccess: 请求成功后会触发此回调
     * cbFail: 请求失败后会触发此回调
     */
    public void PostRequest<TS2C>(string uri, Action<NetMessageS2C<TS2C>> cbSuccess, Action<string> cbFail = null) {
        // With no payload, TC2S is fixed to the base NetMessageC2S and data is null, so
        // params_data is sent as null.
        AndroidPostRequest<NetMessageC2S, TS2C>(uri, null, cbSuccess, cbFail);
    }

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * data: 要发送的数据, 是一个json对象, 基类是NetMessageC2S. 
     *       示例: var data = new FakeGameRequest(); // FakeGameRequest继承自NetMessageC2S
     *             data.amount = 10000;
     *             data.times = 10;
     *             data.min = 100;
     *             data.pond_type = "default";
     * cbFail: 请求失败后会触发此回调
     */
    public void PostRequest<TC2S>(string uri, TC2S data, Action<string> cbFail = null) where TC2S: NetMessageC2S {
        // Uses EmptyMsg as the response type and a null cbSuccess, so only failures reach the
        // caller.
        AndroidPostRequest<TC2S, EmptyMsg>(uri, data, null, cbFail);
    }

    /**
     * 发送POST请求
     * 需要传递自己的Token, 后端会根据Token判断当前用户的身份和权限.
     * url: 请求地址
     * cbFail: 请求失败后会触发此回调
     */
    public void PostRequest(string uri, Action<string> cbFail = null) {
        AndroidPostRequest<NetMessageC2S, EmptyMsg>(uri, null, null, cbFail);
    }

    private void AndroidPostRequest<TC2S, TS2C>(string uri, TC2S data, Action<NetMessageS2C<TS2C>> cbSuccess, Action<string> cbFail) where TC2S: NetMessageC2S
    {
        Debug.Log($"{TAG}AndroidPostRequest, uri: {uri}, data: {(data != null ? JsonConvert.SerializeObject(data) : "null")}");
        // The handler is registered before postMessage, so it already exists when the native side
        // answers. The returned key is sent in the request as handler.
        var key = NativeAsyncApi.Instance.AddMessageHandler(cbSuccess, cbFail, true);
        Debug.Log($"key: {key}");
        var reqData = new NativeRequestData<TC2S>
        {
            route_path = uri,
            handler = key,
            params_data = data,
        }; 
        using AndroidJavaClass javaClass = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // The route, key and payload are serialized together with Newtonsoft into one string
        // argument.
        javaClass.CallStatic("postMessage", JsonConvert.SerializeObject(reqData));
    }
    #endregion


    #region IMAGE METHOD
    /**
     * 通过URL加载图片
     * url: 图片的URL地址
     * onComplete: 图片下载成功回调
     */
    public Task<Sprite> LoadImageByURLAsync(string url) {
        // The Task resolves with null when loading fails, matching the callback version.
        var taskSource = new TaskCompletionSource<Sprite>();
        LoadImageByURL(url, sprite => {
            taskSource.TrySetResult(sprite);
        });
        return taskSource.Task;
    }

    public void LoadImageByURL(string url, Action<Sprite> onComplete) {
        // Returns immediately; onComplete runs later from the LoadImage coroutine.
        this.StartCoroutine(LoadImage(url, onComplete));
    }

    IEnumerator LoadImage(string url, Action<Sprite> onComplete) {
        var startTime = Time.time;
        using var unityWeb = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);
        // DownloadHandlerTexture decodes the response body into the texture that is read below.
        unityWeb.downloadHandler = new DownloadHandlerTexture();
        yield return unityWeb.SendWebRequest();

        if(unityWeb.isDone){
            if (unityWeb.error == null){
                // Only status 200 counts as success. Any other code, including other 2xx codes,
                // gives onComplete a null sprite.
                if(unityWeb.responseCode == 200L) {
                    // Elapsed time is the Time.time difference in seconds, scaled to milliseconds
                    // and rounded up. For example, 0.2341 s becomes 234.1, which is shown as 235
                    // ms.
                    Debug.Log($"{TAG}LoadImage success, URL: {url}, used time: {Math.Ceiling((Time.time - startTime) * 1000)}ms");
                    var texture = ((DownloadHandlerTexture)unityWeb.downloadHandler).texture;
                    // The sprite covers the whole texture, with its pivot at the centre (0.5,
                    // 0.5).
                    var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    onComplete?.Invoke(sprite);
                } else {
                    Debug.Log($"{TAG}LoadImage fail，URL: {url}, responseCode: [{unityWeb.responseCode}]");
                    onComplete?.Invoke(null);
                }
            }else{
                Debug.Log($"{TAG}LoadImage fail，URL: {url}, error: {unityWeb.error}");
                onComplete?.Invoke(null);
            }
        }
    }
    #endregion
    #region FILE METHOD
    /**
     * 上传文件
     * filePath: 持久化路径, Application.persistentDataPath + "/filename.xxx"
     * fileName: 文件名称
     * params: 附加数据
     * cbSuccess: 成功回调
     * cbFail: 失败回调(附带cause)
     */
    public void UploadFile<T> (string url, string filePath, string fileName, Dictionary<string, string> @params = null, Action<NetMessageS2C<T>> cbSuccess = null, Action<string> cbFail = null) {
        // T is passed on as the TS2C type parameter of DoUploadFile.
        this.StartCoroutine(this.DoUploadFile(url, filePath, fileName, @params, cbSuccess, cbFail));
    }

    IEnumerator DoUploadFile<TS2C>(string url, string filePath, string fileName, Dictionary<string, string> @params = null, Action<NetMessageS2C<TS2C>> cbSuccess = null, Action<string> cbFail = null) {
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        string fileKey = "file";
        // The whole file is read into memory before the request is built.
        byte[] fileBytes = System.IO.File.ReadAllBytes(filePath);
        // 文件
        formData.Add(new MultipartFormFileSection(fileKey, fileBytes, fileName, null));
        // 附加数据
        if(@params != null) {
            foreach (var kv in @params) {
                formData.Add(new MultipartFormDataSection(kv.Key, kv.Value));
            }
        }
        // UnityWebRequest.Post with a section list sends multipart/form-data. The file goes under
        // the field name file, and each @params entry becomes a text field.
        using var unityWeb = UnityWebRequest.Post(url, formData);
        
        yield return unityWeb.SendWebRequest();
        NativeAsyncApi.Instance.AddMessageHandler(cbSuccess, cbFail, true);

        if(unityWeb.isDone){
            if (unityWeb.error == null){
                if(unityWeb.responseCode == 200L) {
                    var result = unityWeb.downloadHandler.text;
                    Debug.Log($"{TAG}UploadFile success, URL: {url}, response: {result}");
                    // The response body is deserialized with Newtonsoft into NetMessageS2C<TS2C>;
                    // invalid JSON throws at this point.
                    cbSuccess?.Invoke(JsonConvert.DeserializeObject<NetMessageS2C<TS2C>>(result));
                } else {
                    Debug.Log($"{TAG}UploadFile fail, URL: {url}, responseCode: [{unityWeb.responseCode}]");
                    // HTTP failures pass the status code in brackets, for example "[500]".
                    // Transport errors pass Unity's error text instead.
                    cbFail?.Invoke($"[{unityWeb.responseCode}]");
                }
            }else{
                Debug.Log($"{TAG}UploadFile fail, URL: {url}, error: {unityWeb.error}");
                cbFail?.Invoke(unityWeb.error);
            }
        }
    }
    /**
     * 下载文件
     * filePath: 持久化路径, Application.persistentDataPath + "/filename.xxx"
     * cbSuccess: 成功回调
     * cbFail: 失败回调(附带cause)
     */
    public void DownloadFile (string url, string filePath, Dictionary<string, string> @params = null, Action cbSuccess = null, Action<string> cbFail = null) {
        this.StartCoroutine(this.DoDownloadFile(url, filePath, @params, cbSuccess, cbFail));
    }

    IEnumerator DoDownloadFile (string url, string filePath, Dictionary<string, string> @params = null, Action cbSuccess = null, Action<string> cbFail = null) {
        var startTime = Time.time;
        // Parameters go into the query string, since this is a GET request.
        url = MakeRequestURL(url, @params);
        Debug.Log($"{TAG}DoDownloadFile: {url}");
        using var unityWeb = UnityWebRequest.Get(url);
        yield return unityWeb.SendWebRequest();

        if(unityWeb.isDone){
            if (unityWeb.error == null){
                if(unityWeb.responseCode == 200L) {
                    Debug.Log($"{TAG}DownloadFile success, URL: {url}, used time: {Math.Ceiling((Time.time - startTime) * 1000)}ms");
                    // The file is written only after a 200 response, and WriteAllBytes replaces
                    // any existing file at filePath.
                    System.IO.File.WriteAllBytes(filePath, unityWeb.downloadHandler.data);
                    cbSuccess?.Invoke();
                } else {
                    Debug.Log($"{TAG}DownloadFile fail, URL: {url}, responseCode: [{unityWeb.responseCode}]");
                    cbFail?.Invoke($"[{unityWeb.responseCode}]");
                }
            }else{
                Debug.Log($"{TAG}DownloadFile fail, URL: {url}, error: {unityWeb.error}");
                cbFail?.Invoke(unityWeb.error);
            }
        }
    }

    static string MakeRequestURL(string url, Dictionary<string, string> @params)
    {
        // Trailing ? and & characters are stripped first, so the separator added below is not
        // doubled.
        url = url.TrimEnd('&', '?');
        if (@params != null)
        {
            var arr = new List<string>();
            foreach (var kv in @params)
            {
                arr.Add($"{kv.Key}={UnityWebRequest.EscapeURL(kv.Value)}");
            }
            var str = string.Join("&", arr);
            // Example: "/a?x=1&" with {b: v} is trimmed to "/a?x=1". That already contains ?, so
            // the result is "/a?x=1&b=v". Only values are escaped, not keys. An empty but non-null
            // dictionary still appends a separator with nothing after it.
            url = url + (url.IndexOf('?') == -1 ? "?" : "&") + str;
        }
        return url;
    }
    #endregion
}
