/*
 * Shows one of several sprites on this object's UI Image; HUDController swaps the fast-forward
 * button between its idle (0) and pressed (1) image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSwapper : MonoBehaviour
{
    public Sprite[] images;

    public void SetImage(int index)
    {
        GetComponent<Image>().sprite = images[index];
    }
}
