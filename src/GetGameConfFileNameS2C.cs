using UnityEngine;

/// s2c 下发的文件名
public class GetGameConfFileNameS2C
{
    /// <summary>
    /// Carries file_name only; GameConfS2C has a file_name field as well.
    /// </summary>
    public string file_name;
}
