/*
 * Toggles the game's pause state from the pause input or Escape while the world is playing or
 * briefly paused. It also forces a pause when the app loses focus. Setting IsPaused to a new value
 * shows or hides the in-game menu, updates the pause icon and sets TimeManager.MenuPause; setting
 * the same value does nothing. Pause input is ignored while the controller menu is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseButton : MonoBehaviour
{
	private bool isPaused = false;
   
	public ToggleImage standardPauseToggleImage;
	public GameObject fireTVPause;
    public IngameMenu ingameMenu;
    private IngameControllerMenu ingameControllerMenu;

	void Awake()
	{
		if(GlobalVariables.isAndroidTV)
		{
			// On Android TV the standard pause icon is visible only while paused, so it starts
			// hidden.
			standardPauseToggleImage.gameObject.SetActive(isPaused);
		}
        this.ingameControllerMenu = FindObjectOfType<IngameControllerMenu>();
	}
    public void Update()
    {
        switch (WorldState.CurrentState)
        {
            case WorldState.State.Playing:
            case WorldState.State.ShortPause:
                if (ingameControllerMenu != null && ingameControllerMenu.ShowMenu)
                {
                    return;
                }
                if (ControllerHandler.GetPause() || Input.GetKeyDown(KeyCode.Escape))
                {
                    IsPaused = !IsPaused;
                }
                break;
        }
	}

    public bool IsPaused
    {
        get { return isPaused; }
        set
        {
            if (isPaused != value)
            {
                isPaused = value;
                this.ingameMenu.MenuShown = isPaused;
                SetGuiPaused(isPaused);
                TimeManager.MenuPause = value;
            }
        }
    }

    private void SetGuiPaused(bool isPaused)
    {
        if (GlobalVariables.isAndroidTV)
        {
            standardPauseToggleImage.gameObject.SetActive(isPaused);
        }
        standardPauseToggleImage.On = isPaused;
    }

    /*
     * Pauses the game if the app lose focus
     */
    void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus && IsUnFocusPausable)
		{
			IsPaused = true;
		}
	}

	private bool IsUnFocusPausable
	{
		get 
		{
			// Outside the credits, the game pauses only from Playing or ShortPause. In the
			// credits, it pauses in any state except FadeIn.
			return (!SceneManager.Instance.IsCredits 
				&& (WorldState.CurrentState == WorldState.State.Playing 
					|| WorldState.CurrentState == WorldState.State.ShortPause)) ||
				(SceneManager.Instance.IsCredits 
					&& WorldState.CurrentState != WorldState.State.FadeIn);
		}
	}
}
