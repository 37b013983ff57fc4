/*
 * Bridges Unity and Android host code through a callback-key protocol. Each outgoing call stores a
 * typed handler in a shared static dictionary under a fresh key, then sends the action name, the
 * key and any parameters to a static Java method as one JSON string. The host replies by calling
 * OnMessageReceives with the same key, which routes the reply to the success or failure callback.
 * One-shot handlers are dropped after their reply, while the native task handler from Initialize
 * stays registered.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class IsShowClickEcpmButtonCBData
{
    public bool isShow;
}
public class NativeAsyncApi : BaseSingleton<NativeAsyncApi>
{
    private const string TAG = "【NativeAsyncApi】";
    /// <summary>
    /// Holds the key of the persistent handler registered in Initialize; only the log line there
    /// reads it.
    /// </summary>
    private string _strNativeTaskSuccessHandlerKey;

    /**
     * 处理所有通过object callback传过来的操作
     */
    private static readonly Dictionary<string, BaseHandler> _eventDictionary = new Dictionary<string, BaseHandler>();

    /// <summary>
    /// Because autoRemove is false, every native task reply sent under this key reaches EventBus,
    /// not just the first one.
    /// </summary>
    protected override void Initialize()
    {
        _strNativeTaskSuccessHandlerKey = this.AddMessageHandler<NativeTaskCbData>(
            (NativeTaskCbData res) => { 
          Debug.Log(TAG + "-------原生任务回调: " + res);
          EventBus.GetInstance().Emit(EventDef.NATIVE_TASK_SUCCESS, res);
      },
            (string err) => {
          Debug.Log(TAG + "-------执行原生任务时发生错误:" + err);
          EventBus.GetInstance().Emit(EventDef.NATIVE_TASK_FAIL, err);
      }, false);

        Debug.Log(TAG + $"-------原生任务handler: {_strNativeTaskSuccessHandlerKey}");
    }

    /// <summary>
    /// Entry point for replies from the host. args[0] must be a JSON string with handler, error and
    /// data. A null or empty error means success. A missing data object is replaced by an empty
    /// one, so the handler still runs.
    /// </summary>
    public void OnMessageReceives(params object[] args)
    {
        Debug.Log(TAG + "-------------------111-OnMessageReceive: " + (string)args[0]);
        NativeCallbackData callbackData = JsonConvert.DeserializeObject<NativeCallbackData>((string)args[0]);
        string handler = callbackData.handler;

        // An unknown key throws instead of being ignored. This includes a second reply to a
        // one-shot handler that was already removed below.
        if (_eventDictionary.TryGetValue(handler, out BaseHandler baseHandler))
        {
            // A non-empty error takes priority, and in that case the data field is never looked
            // at.
            if (callbackData.error == null || callbackData.error == "")
            {
                if (callbackData.data != null)
                {
                    baseHandler?.Invoke(callbackData.data);
                }
                else
                {
                    baseHandler?.Invoke(new JObject());
                }
            }
            else
            {
                baseHandler?.ErrorInvoke(callbackData?.error);
            }

            // Removal runs only after the callback returns, so a callback that throws leaves its
            // handler registered.
            if (baseHandler.autoRemove)
            {
                _eventDictionary.Remove(handler);
            }
        }
        else
        {
            throw new Exception(TAG + "-------msg has no corresponding handler. key " + handler);
        }
    }

    /// <summary>
    /// The dictionary is static, so handlers outlive the instance that added them. Dictionary.Add
    /// throws if Constant.GetEventKey returns a key that is already present.
    /// </summary>
    public string AddMessageHandler<T>(Action<T> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
    {
        // The host must echo this exact string in the reply's handler field, or the lookup in
        // OnMessageReceives fails.
        string handlerKey = Constant.GetEventKey();
        Handler<T> handler = new Handler<T>(cbSuccess, cbFail, autoRemove);
        _eventDictionary.Add(handlerKey, handler);
        return handlerKey;
    }

    /// <summary>
    /// TU2N is sent as params_data, and the reply's data object is deserialized into TN2U.
    /// </summary>
    public void ExecAndroidAction<TU2N, TN2U>(string actionName, TU2N data, Action<TN2U> cbSuccess, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler(cbSuccess, cbFail);
        NativeCallData<TU2N> callData = new NativeCallData<TU2N>
        {
            action_name = actionName,
            handler = handler,
            params_data = data
        };
        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        // The reply comes back through OnMessageReceives, not as a return value of this call.
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
    }

    public void ExecAndroidAction<TN2U>(string actionName, Action<TN2U> cbSuccess, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler(cbSuccess, cbFail);
        NativeCallData<EmptyMsg> callData = new NativeCallData<EmptyMsg>
        {
            action_name = actionName,
            handler = handler,
        };
        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
    }

    /// <summary>
    /// The success callback is null, so a reply with code 0 is dropped and only failures reach
    /// cbFail.
    /// </summary>
    public void ExecAndroidAction<TU2N>(string actionName, TU2N data, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler<EmptyMsg>(null, cbFail);
        NativeCallData<TU2N> callData = new NativeCallData<TU2N>
        {
            action_name = actionName,
            handler = handler,
            params_data = data
        };
        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
    }

    public void ExecAndroidAction(string actionName, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler<EmptyMsg>(null, cbFail);
        NativeCallData<EmptyMsg> callData = new NativeCallData<EmptyMsg>
        {
            action_name = actionName,
            handler = handler,
            params_data = null
        };
        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
    }

    /// <summary>
    /// Success receives the reply's data as a raw JObject, for callers that read its fields without
    /// declaring a type.
    /// </summary>
    public void ExecAndroidAction(string actionName, Action<JObject> cbSuccess = null, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler(cbSuccess, cbFail);
        NativeCallData<EmptyMsg> callData = new NativeCallData<EmptyMsg>
        {
            action_name = actionName,
            handler = handler,
            params_data = null
        };
        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        Debug.Log("------------------ExecAndroidAction 1111");
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
        Debug.Log("------------------ExecAndroidAction 22222");
    }

    /// <summary>
    /// The success type is fixed to EmptyMsg, so the callback only signals that code was 0.
    /// </summary>
    public void ExecAndroidAction<T>(string actionName, T data, Action<EmptyMsg> cbSuccess = null, Action<string> cbFail = null)
    {
        string handler = this.AddMessageHandler(cbSuccess, cbFail);
        NativeCallData<T> callData = new NativeCallData<T>
        {
            action_name = actionName,
            handler = handler,
            params_data = data
        };

        using AndroidJavaClass javaClass = new AndroidJavaClass(NativeDef.ANDROID_CLASS);
        javaClass.CallStatic(NativeDef.ANDROID_EXEC_ACTION, JsonConvert.SerializeObject(callData));
    }

    /// <summary>
    /// This non-generic base lets handlers of different payload types share one dictionary.
    /// </summary>
    private abstract class BaseHandler
    {
        public bool autoRemove;
        public abstract void Invoke(JObject data);
        public abstract void ErrorInvoke(string error);
    }

    private class Handler<T> : BaseHandler
    {
        private readonly Action<T> _cbSuccess;
        private readonly Action<string> _cbFail;
        public Handler(Action<T> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true)
        {
            _cbSuccess = cbSuccess;
            _cbFail = cbFail;
            this.autoRemove = autoRemove;
        }

        /// <summary>
        /// The whole data object is deserialized into T, so T's fields come from the same object
        /// that carries code and msg. Code 0 passes the result to the success callback. Any other
        /// code sends the msg field to the failure callback and discards the result.
        /// </summary>
        public override void Invoke(JObject data)
        {
            Debug.Log("------------------------Invoke 1" + $"{data}");
            T result = JsonConvert.DeserializeObject<T>(data == null || data.Type == JTokenType.Null ? "" : data.ToString());
            int code = data.Value<Int32>("code");
            if (code == 0)
            {
                _cbSuccess?.Invoke(result);
            }
            else
            {
                _cbFail?.Invoke(data.Value<string>("msg"));
            }
        }
        /// <summary>
        /// Handles the reply's top-level error field, which is separate from a non-zero code inside
        /// data.
        /// </summary>
        public override void ErrorInvoke(string error)
        {
            _cbFail?.Invoke(error);
        }
    }
}
public class NativeCallbackData
{
    // 本次函数调用的handler
    public string handler;
    // 调用结果错误描述
    public string error;
    // 执行函数所带回来的数据
    public JObject data;
}
/// <summary>
/// Outgoing call shape; its field names become the JSON keys the host reads.
/// </summary>
public class NativeCallData<T>
{
    //原生接口对应的字符串标识
    public string action_name;
    // 此次函数的唯一标识
    public string handler;
    // 传递类的数据
    public T params_data;
}
/// <summary>
/// The constructor presets action_name, so callers fill in only route_path, handler and
/// params_data.
/// </summary>
public class NativeRequestData<T>
{
    //原生接口对应的字符串标识
    public string action_name;
    //请求路由地址
    public string route_path;
    // 此次函数的唯一标识
    public string handler;
    // 传递类的数据
    public T params_data;

    public NativeRequestData()
    {
        action_name = "requestNet";
    }
}
public class NativeTaskCbData
{
    public string task_type;
    public string pos;
    public NativeTaskCbData()
    {
        task_type = null;
        pos = null;
    }
}
/// <summary>
/// Every ExecAndroidAction overload calls this Java class and static method, so both names must
/// match the host side.
/// </summary>
public class NativeDef
{
    public const string ANDROID_CLASS = "com.evvotro.brigde.UnityBridge";
    public const string ANDROID_EXEC_ACTION = "postMessage";
}
