/*
 * The closing credits scene's exit: EndScenePlayerMovement calls GoBack when the player asks to
 * leave (back button or Escape) while the end scene plays, and once it has played (Outro) this
 * listens for the same request itself. Either returns to the main menu.
 */
using UnityEngine;

public class Credits3D : MonoBehaviour
{
    void Update()
    {
        if (WorldState.CurrentState == WorldState.State.Outro && (ControllerHandler.Instance.Back || Input.GetKeyDown(KeyCode.Escape)))
        {
            GoBack();
        }
    }

    public void GoBack()
    {
        SceneManager.Instance.LoadMenu();
    }
}
