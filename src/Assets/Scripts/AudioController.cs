using System.Collections.Generic;
using UnityEngine;

// Named UI sounds played on channels (test results, answers, transitions) and the audio output of slide videos
public class AudioController : MonoBehaviour
{
    public static AudioController ac;

    [System.Serializable]
    public class NamedSound
    {
        public string name;
        public AudioClip clip;
    }

    [Header("Sounds")]
    [SerializeField] private List<NamedSound> sounds = new List<NamedSound>();
    [Space(15)]
    [Header("Channels")]
    [SerializeField] private AudioSource[] channels;
    public AudioSource videochannel;

    private void Awake()
    {
        ac = this;
    }

    // Plays the sound on the channel, replacing what the channel was playing
    public void PlaySound(string name, int channel)
    {
        NamedSound sound = sounds.Find(s => s.name == name);
        if (sound == null || sound.clip == null)
        {
            Debug.LogWarning("AudioController: no sound named " + name);
            return;
        }
        if (channels == null || channel < 0 || channel >= channels.Length)
        {
            Debug.LogWarning("AudioController: no channel " + channel);
            return;
        }

        channels[channel].Stop();
        channels[channel].clip = sound.clip;
        channels[channel].Play();
    }
}
