//Cache entry of a course file held in memory by xcWebGLManager
public class WebMemStorage
{
    public string Image;
    public string audioClip;
    public string video;
    public string assetBundle;
    public ulong byteSize;
    public bool systemFile;
    public int moduleIndex;
    public int slideIndex;
    public int fileCount;
}

//How many slides use a cached file
public class WebMemFileCount
{
    public int fileCount;
    public int slideIndex;
    public bool usedInTest;
}
