// Stand-in for the game's Android-side tool, which is not in this source: it only says that it was called.
using UnityEngine;

public class AndroidTool
{
    public static AndroidTool single = new AndroidTool();

    public void IniVersion()
    {
        Debug.Log("AndroidTool.IniVersion called");
    }
}
