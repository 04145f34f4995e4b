using UnityEngine;

public class CustomUI : MonoBehaviour
{
    protected GUITexture mGui;

    // Use this for initialization
    void Start()
    {
        InitInterfaces();
    }

    /// <summary>
    /// ratio is whole multiples of a 320-pixel-wide screen, so widths below 320 give 0.
    /// </summary>
    void InitInterfaces()
    {
        mGui = GetComponent<GUITexture>();
        Vector2 size = new Vector2(mGui.pixelInset.width, mGui.pixelInset.height);
        int ratio = GetSizeFromResolution();
        size *= ratio;

        Rect rec = mGui.pixelInset;
        // rec is a copy of pixelInset, so it is written back.
        rec.Set(mGui.pixelInset.x, mGui.pixelInset.y, size.x, size.y);
        mGui.pixelInset = rec;
    }

    // Update is called once per frame
    void Update()
    {

    }

    int GetSizeFromResolution()
    {
        int ratio = Screen.width / 320;
        return ratio;
    }
}
