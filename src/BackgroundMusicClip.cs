using UnityEngine;

//this script is used to store the audio names of the appropriate enums

[System.Serializable]
public struct BackgroundMusicClip
{
    /// <summary>
    /// This is fully qualified because the global AudioClip enum would otherwise hide Unity's type.
    /// </summary>
    public UnityEngine.AudioClip clip;
    public BackgroundMusicType bgmType;
}
