using Newtonsoft.Json;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

/// 客户端到服务器的请求
public class NetMessageC2S
{

}
