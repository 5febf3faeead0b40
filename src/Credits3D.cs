/*
 * The closing credits scene's exit: EndScenePlayerMovement calls GoBack when the player asks to
 * leave (back button or Escape), which returns to the main menu.
 */
using UnityEngine;

public class Credits3D : MonoBehaviour
{
    public void GoBack()
    {
        SceneManager.Instance.LoadMenu();
    }
}
