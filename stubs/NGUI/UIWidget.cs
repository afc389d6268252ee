// Stand-in for NGUI's UIWidget: the size and alpha of a widget. Nothing is rendered here, so there is no atlas
// to take a pixel size from and no bounds to work out.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width;
    public int height;
    public float alpha = 1f;

    public void MakePixelPerfect()
    {
    }

    public void CalculateBounds()
    {
    }
}
