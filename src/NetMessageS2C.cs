/*
 * Generic reply envelope: a status code and a message whose defaults match their DefaultValue
 * attributes, plus typed data.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

public class NetMessageS2C<T>
{
    [DefaultValue(-1)]
    public int code = -1;
    [DefaultValue("")]
    public string msg = "";
    public T data;
}
