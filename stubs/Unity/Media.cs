// Stand-in for Unity's media types (textures, audio, video, asset bundles); the real engine is not on these machines.
// Nothing is shown or heard: textures keep their RGBA pixels (PNG/JPG through StbImageSharp / StbImageWriteSharp),
// audio clips hold the samples decoded from WAV, and AudioSource and VideoPlayer only keep time, which runs in real
// time while they play. A video's length comes from its MP4 `mvhd` box. Unity's asset-bundle format is not rebuilt:
// a stand-in bundle is a text file listing its asset names, one a line, and each asset is a GameObject of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture() { }
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        int w, h;
        byte[] rgba; // RGBA, 4 bytes a pixel, rows from the bottom up as Unity counts them

        public Texture2D(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            rgba = new byte[w * h * 4];
        }
        public override int width { get { return w; } }
        public override int height { get { return h; } }

        /// <summary>Replaces size and pixels with a PNG or JPG image; false, and the texture unchanged, on other data.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img = Decode(data);
            if (img == null) return false;
            SetImage(img);
            return true;
        }
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(TopDown(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(TopDown(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
            return ms.ToArray();
        }
        /// <summary>Coordinates outside the texture wrap around (the default Repeat wrap mode).</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (w == 0 || h == 0) return;
            x = ((x % w) + w) % w;
            y = ((y % h) + h) % h;
            Put((y * w + x) * 4, color);
        }
        public void SetPixels(Color[] colors, int miplevel)
        {
            // Any mip level other than 0 is skipped silently here. Unity writes the colours into
            // that mip level, which this texture does not keep.
            if (miplevel != 0) return;
            if (colors == null || colors.Length < w * h) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            for (int i = 0; i < w * h; i++) Put(i * 4, colors[i]);
        }
        /// <summary>
        /// Empty here, because SetPixel and SetPixels write into the pixel array at once. Unity
        /// needs Apply to upload the changes to the GPU.
        /// </summary>
        public void Apply() { }

        void Put(int at, Color c)
        {
            rgba[at] = Byte(c.r);
            rgba[at + 1] = Byte(c.g);
            rgba[at + 2] = Byte(c.b);
            rgba[at + 3] = Byte(c.a);
        }
        static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        byte[] TopDown()
        {
            var flipped = new byte[rgba.Length];
            for (int row = 0; row < h; row++) Buffer.BlockCopy(rgba, row * w * 4, flipped, (h - 1 - row) * w * 4, w * 4);
            return flipped;
        }
        void SetImage(StbImageSharp.ImageResult img)
        {
            w = img.Width;
            h = img.Height;
            rgba = img.Data;
            rgba = TopDown(); // stb gives rows from the top
        }
        /// <summary>A PNG or JPG as RGBA, or null.</summary>
        internal static StbImageSharp.ImageResult Decode(byte[] data)
        {
            if (data == null || data.Length < 4) return null;
            bool png = data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            bool jpg = data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
            if (!png && !jpg) return null;
            try { return StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return null; }
        }
        internal static Texture2D FromImage(StbImageSharp.ImageResult img)
        {
            var t = new Texture2D(0, 0);
            t.SetImage(img);
            return t;
        }
    }

    /// <summary>Stands for a render target; nothing is rendered.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public void Release() { }
    }

    public enum AudioType { UNKNOWN = 0 }

    public sealed class AudioClip : Object
    {
        int frames, chans, freq;
        float[] pcm; // interleaved samples

        AudioClip() { }
        public float length { get { return freq > 0 ? (float)frames / freq : 0f; } }
        public int samples { get { return frames; } }
        public int channels { get { return chans; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (name == null) throw new NullReferenceException();
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, frames = lengthSamples, chans = channels, freq = frequency, pcm = new float[lengthSamples * channels] };
        }
        internal static AudioClip FromSound(Wav.Sound s)
        {
            return new AudioClip { name = s.name ?? "", frames = s.samples.Length / s.channels, chans = s.channels, freq = s.frequency, pcm = s.samples };
        }

        /// <summary>Fills data with interleaved samples from the frame offsetSamples on, wrapping round at the end.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || pcm.Length == 0 || offsetSamples < 0) return false;
            int start = offsetSamples * chans % pcm.Length;
            for (int i = 0; i < data.Length; i++) data[i] = pcm[(start + i) % pcm.Length];
            return true;
        }
        /// <summary>Writes interleaved samples from the frame offsetSamples on, wrapping round at the end.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || pcm.Length == 0 || offsetSamples < 0) return false;
            int start = offsetSamples * chans % pcm.Length;
            for (int i = 0; i < data.Length; i++) pcm[(start + i) % pcm.Length] = data[i];
            return true;
        }
    }

    /// <summary>RIFF WAV decoding: PCM 8, 16, 24 and 32 bits, IEEE float 32 bits.</summary>
    internal static class Wav
    {
        internal sealed class Sound { public float[] samples; public int channels, frequency; public string name; }

        internal static Sound Decode(byte[] b)
        {
            if (b == null || b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
            int format = 0, channels = 0, rate = 0, bits = 0;
            for (int pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                long size = BitConverter.ToUInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && size >= 16 && body + 16 <= b.Length)
                {
                    format = BitConverter.ToUInt16(b, body);
                    channels = BitConverter.ToUInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                    if (format == 0xFFFE && size >= 26 && body + 26 <= b.Length) format = BitConverter.ToUInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    if (channels <= 0 || rate <= 0) return null;
                    int count = (int)Math.Min(size, b.Length - body);
                    float[] s = Samples(b, body, count, format, bits);
                    if (s == null) return null;
                    int whole = s.Length / channels * channels;
                    if (whole == 0) return null;
                    if (whole != s.Length) Array.Resize(ref s, whole);
                    return new Sound { samples = s, channels = channels, frequency = rate };
                }
                pos = (int)Math.Min(b.Length, body + size + (size & 1));
            }
            return null;
        }

        static float[] Samples(byte[] b, int at, int count, int format, int bits)
        {
            int step = bits / 8;
            if (step == 0 || (format != 1 && format != 3) || (format == 3 && bits != 32)) return null;
            var s = new float[count / step];
            for (int i = 0; i < s.Length; i++)
            {
                int p = at + i * step;
                if (format == 3) s[i] = BitConverter.ToSingle(b, p);
                else if (bits == 8) s[i] = (b[p] - 128) / 128f;
                else if (bits == 16) s[i] = BitConverter.ToInt16(b, p) / 32768f;
                else if (bits == 24) s[i] = ((b[p] << 8 | b[p + 1] << 16 | b[p + 2] << 24) >> 8) / 8388608f;
                else if (bits == 32) s[i] = BitConverter.ToInt32(b, p) / 2147483648f;
                else return null;
            }
            return s;
        }
    }

    /// <summary>Plays nothing; keeps the play position, which runs in real time while playing and stops at the
    /// clip's end (staying there) unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip clipRef;
        public bool loop;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double position, anchor; // position at anchor (Runtime time) while playing

        public AudioClip clip
        {
            get { return clipRef; }
            set { if (!ReferenceEquals(value, clipRef)) { Stop(); clipRef = value; } }
        }
        public bool isPlaying { get { Advance(); return playing; } }
        public float time
        {
            get { Advance(); return (float)position; }
            set
            {
                double len = Length;
                position = Math.Max(0.0, len > 0 ? Math.Min(value, len) : value);
                anchor = Runtime.Now;
            }
        }
        double Length { get { return clipRef == null ? 0.0 : clipRef.length; } }

        public void Play()
        {
            if (clipRef == null) return;
            if (paused) { UnPause(); return; }
            Advance();
            if (playing || position >= Length) position = 0;
            playing = true;
            anchor = Runtime.Now;
        }
        public void Pause()
        {
            if (!isPlaying) return;
            playing = false;
            paused = true;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            anchor = Runtime.Now;
        }
        public void Stop()
        {
            playing = paused = false;
            position = 0;
        }

        /// <summary>Brings position up to now.</summary>
        void Advance()
        {
            if (!playing) return;
            double now = Runtime.Now, len = Length;
            position += now - anchor;
            anchor = now;
            if (len <= 0 || position < len) return;
            if (loop) position %= len;
            else { position = len; playing = false; }
        }

        internal override string Describe()
        {
            if (clipRef == null) return "audio: no clip";
            string state = isPlaying ? "playing" : paused ? "paused" : "stopped";
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "audio \"{0}\" {1:0.0}/{2:0.0}s {3}{4}", clipRef.name, time, Length, state, loop ? " loop" : "");
        }
    }

    public sealed class AssetBundle : Object
    {
        [NonSerialized] string[] names;
        [NonSerialized] readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        AssetBundle() { }

        /// <summary>A stand-in bundle: a text file of asset names, one a line. Null if the file is missing or not such a list.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string file = path == null ? null : HostMap.LocalFile(path);
            if (file == null || !File.Exists(file))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            byte[] bytes = File.ReadAllBytes(file);
            // A file holding any zero byte is refused, so binary bundle data that Unity would open
            // gives null here.
            if (Array.IndexOf(bytes, (byte)0) >= 0)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + path + "' (a stand-in bundle is a text file of asset names).");
                return null;
            }
            string[] list = Encoding.UTF8.GetString(bytes).Split('\n').Select(l => l.Trim(' ', '\t', '\r', '\uFEFF')).Where(l => l.Length > 0).ToArray();
            return new AssetBundle { name = Path.GetFileName(file), names = list };
        }

        /// <summary>
        /// Names come back exactly as written in the list, whereas Unity returns lowercase asset
        /// paths.
        /// </summary>
        public string[] GetAllAssetNames() { return (string[])names.Clone(); }

        /// <summary>The asset listed under this name (or its file name without extension): a GameObject outside the
        /// scene, the same one on every load; null if the bundle has no such asset.</summary>
        public Object LoadAsset(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The input asset name cannot be null or empty.");
            string entry = names.FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? names.FirstOrDefault(n => Path.GetFileNameWithoutExtension(n).Equals(name, StringComparison.OrdinalIgnoreCase));
            if (entry == null) return null;
            GameObject asset;
            if (!loaded.TryGetValue(entry, out asset) || asset == null)
                loaded[entry] = asset = Player.Prefab(new GameObject(Path.GetFileNameWithoutExtension(entry), typeof(BundleAsset)));
            return asset;
        }
        /// <summary>Marks a stand-in bundle's asset, so that `show` lists it (it has no content of its own).</summary>
        sealed class BundleAsset : Component
        {
            internal override string Describe() { return "bundle asset"; }
        }

        /// <summary>Frees the bundle; with true, also destroys the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (GameObject g in loaded.Values) DestroyImmediate(g);
            loaded.Clear();
            destroyed = true;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { Direct = 2 }

    /// <summary>Shows nothing. Prepare reads the length from the file's MP4 `mvhd` box (local path, file: URL, or
    /// an http(s) URL through UNITY_HOSTS) off the frame and raises prepareCompleted on a later frame; the time runs
    /// in real time while playing and loopPointReached is raised at the end. The frame rate is taken as 30.</summary>
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        const float Fps = 30f;

        [field: NonSerialized] public event EventHandler prepareCompleted;
        [field: NonSerialized] public event EventHandler loopPointReached;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;
        string urlValue;
        [NonSerialized] bool preparing, prepared, playing, playWhenPrepared;
        [NonSerialized] double duration, position, anchor;
        [NonSerialized] Task<double?> probe;
        [NonSerialized] Networking.UnityWebRequest download;

        public string url
        {
            get { return urlValue; }
            set { if (value != urlValue) { Stop(); urlValue = value; } }
        }
        public bool isPrepared { get { return prepared; } }
        public bool isPlaying { get { return playing; } }
        public float frameRate { get { return prepared ? Fps : 0f; } }
        /// <summary>
        /// The count comes from the length at 30 fps, not from the file. A 10.0 s movie reports 300
        /// frames and a 10.02 s one reports 301 (300.6 rounded), whatever its real frame count.
        /// </summary>
        public ulong frameCount { get { return prepared ? (ulong)Math.Round(duration * Fps, MidpointRounding.AwayFromZero) : 0UL; } }
        public double time
        {
            get { return playing ? Math.Min(duration, position + Runtime.Now - anchor) : position; }
            set { position = Math.Max(0.0, prepared ? Math.Min(value, duration) : value); anchor = Runtime.Now; }
        }
        /// <summary>
        /// Ignored here: no audio track is routed, so the AudioSource gets no clip and plays
        /// nothing. Unity sends the chosen track to it when audioOutputMode is AudioSource.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        public void Prepare()
        {
            if (prepared || preparing || string.IsNullOrEmpty(urlValue)) return;
            preparing = true;
            string u = urlValue.Trim();
            if (u.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                download = Networking.UnityWebRequest.Get(u);
                download.SendWebRequest();
            }
            else
            {
                string file = HostMap.LocalFile(u);
                probe = Task.Run(() =>
                {
                    try { using (var s = File.OpenRead(file)) return Mp4.Duration(s); }
                    catch (Exception) { return (double?)null; }
                });
            }
        }
        public void Play()
        {
            if (!prepared) { playWhenPrepared = true; Prepare(); return; }
            if (playing) return;
            if (position >= duration) position = 0;
            playing = true;
            anchor = Runtime.Now;
        }
        public void Pause()
        {
            playWhenPrepared = false;
            if (!playing) return;
            position = time;
            playing = false;
        }
        /// <summary>Stops, goes back to 0 and drops the prepared content.</summary>
        public void Stop()
        {
            playing = preparing = prepared = playWhenPrepared = false;
            position = 0;
            probe = null;
            if (download != null) download.Dispose();
            download = null;
        }

        void OnDestroy() { Stop(); }
        void Update()
        {
            if (preparing) Poll();
            // There is no isLooping here, so playback always stops at the end after raising
            // loopPointReached. A looping Unity player would start again.
            if (playing && time >= duration)
            {
                position = duration;
                playing = false;
                if (loopPointReached != null) loopPointReached(this);
            }
        }
        void Poll()
        {
            double? length;
            string why = null;
            if (download != null)
            {
                if (!download.done) return;
                length = download.result == Networking.UnityWebRequest.Result.Success ? Mp4.Duration(new MemoryStream(download.downloadHandler.data)) : null;
                why = download.error;
                download.Dispose();
                download = null;
            }
            else if (probe != null && probe.IsCompleted) { length = probe.Result; probe = null; }
            else return;
            preparing = false;
            // A failed prepare is only logged here. Unity also raises the errorReceived event,
            // which this player does not have.
            if (length == null)
            {
                Debug.LogError("VideoPlayer cannot play url: " + urlValue + (why != null ? " (" + why + ")" : " (no MP4 length found)"));
                return;
            }
            prepared = true;
            duration = length.Value;
            position = 0;
            if (prepareCompleted != null) prepareCompleted(this);
            if (playWhenPrepared && prepared) { playWhenPrepared = false; Play(); }
        }

        internal override string Describe()
        {
            string state = playing ? "playing" : preparing ? "preparing" : !prepared ? "not prepared" : position >= duration ? "ended" : position > 0 ? "paused" : "prepared";
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "video \"{0}\" {1:0.0}/{2:0.0}s {3}",
                urlValue == null ? "" : Path.GetFileName(urlValue.Replace('\\', '/')), time, prepared ? duration : 0.0, state);
        }
    }

    /// <summary>Reads a movie's length from its MP4 `moov/mvhd` box.</summary>
    internal static class Mp4
    {
        internal static double? Duration(Stream s)
        {
            try { return Read(s); }
            catch (IOException) { return null; }
        }
        static double? Read(Stream s)
        {
            long moovEnd, mvhdEnd;
            long moov = Find(s, 0, s.Length, "moov", out moovEnd);
            if (moov < 0) return null;
            long mvhd = Find(s, moov, moovEnd, "mvhd", out mvhdEnd);
            if (mvhd < 0 || mvhdEnd - mvhd < 20) return null;
            s.Position = mvhd;
            int version = s.ReadByte();
            s.Position = mvhd + 4 + (version == 1 ? 16 : 8);
            ulong scale = Read(s, 4);
            ulong length = Read(s, version == 1 ? 8 : 4);
            if (scale == 0 || (version != 1 && length == uint.MaxValue) || (version == 1 && length == ulong.MaxValue)) return null;
            return (double)length / scale;
        }
        /// <summary>The payload start of the first box of this type within [start, end), or -1.</summary>
        static long Find(Stream s, long start, long end, string type, out long boxEnd)
        {
            boxEnd = -1;
            for (long pos = start; pos + 8 <= end;)
            {
                s.Position = pos;
                long size = (long)Read(s, 4), header = 8;
                var id = new byte[4];
                if (s.Read(id, 0, 4) < 4) return -1;
                if (size == 1) { size = (long)Read(s, 8); header = 16; }
                else if (size == 0) size = end - pos;
                if (size < header) return -1;
                if (Encoding.ASCII.GetString(id) == type) { boxEnd = Math.Min(end, pos + size); return pos + header; }
                pos += size;
            }
            return -1;
        }
        static ulong Read(Stream s, int bytes)
        {
            ulong v = 0;
            for (int i = 0; i < bytes; i++)
            {
                int b = s.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                v = v << 8 | (uint)b;
            }
            return v;
        }
    }
}
