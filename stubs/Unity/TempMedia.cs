// TEMPORARY: replaced by Media.cs
namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { public Texture2D(int w, int h) { } public bool LoadImage(byte[] data) { return true; } }
    public class AudioClip : Object { public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip(); } }
}
