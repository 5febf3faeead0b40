/*
 * Shows subtitle lines in two layouts, top and center, each made of SubtitleRenderer children,
 * through static calls that create the manager on demand. The Instance getter finds a manager in
 * the scene or instantiates the Managers/SubtitleManager prefab from Resources. Initialize then
 * collects the renderers and makes one string slot per renderer. Showing a line fills the first
 * free slot of its layout, and HideSubtitles clears every renderer and slot in both layouts.
 */
using UnityEngine;

public class SubtitleManager : MonoBehaviour {
    private SubtitleRenderer[] topSubtitleRenderers;
	private SubtitleRenderer[] centerSubtitleRenderers;
    private string[] topDisplayedSubtitles;
	private string[] centerDisplayedSubtitles;

	private static SubtitleManager instance = null;

	private static SubtitleManager Instance
	{
		get
		{
			EnsureExistence();
			return instance;
		}
	}

	private static void EnsureExistence()
	{
		if (instance != null)
		{
			return;
		}

        // A manager placed in the scene is adopted before the prefab is loaded. When its own Start
        // runs, it finds itself already stored and does nothing.
        SubtitleManager manager = FindObjectOfType<SubtitleManager>();

		if (manager == null)
		{
			GameObject managerInstance = Instantiate(Resources.Load<GameObject>("Managers/SubtitleManager")) as GameObject;
            manager = managerInstance.GetComponent<SubtitleManager>();
		}
        instance = manager;
        manager.Initialize();
	}

	// Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            this.Initialize();
        }
        else if (instance != this)
        {
            Debug.LogWarning("Multiple Subtitle Managers in scene.");
            Destroy(this);
        }
    }

    private void Initialize()
    {
        Transform parent = GetComponent<Transform>();
        this.topSubtitleRenderers = parent.Find("TopSubtitleLayout").GetComponentsInChildren<SubtitleRenderer>();
        this.centerSubtitleRenderers = parent.Find("CenterSubtitleLayout").GetComponentsInChildren<SubtitleRenderer>();
        if (topSubtitleRenderers.Length < 1)
        {
            Debug.LogError("No subtitle renderers found.");
        }

        if (centerSubtitleRenderers.Length < 1)
        {
            Debug.LogError("No subtitle renderers found.");
        }
        
        // Slots match renderers index for index, and a null slot marks that renderer as free.
        this.topDisplayedSubtitles = new string[topSubtitleRenderers.Length];
        this.centerDisplayedSubtitles = new string[centerSubtitleRenderers.Length];
    }

    public static void ShowTopSubtitle(string text)
    {
        Instance.ShowTopSubtitleInternal(text);
    }

    public static void ShowCenterSubtitle(string text)
    {
        Instance.ShowCenterSubtitleInternal(text);
    }

    public static void HideSubtitles()
    {
        Instance.HideSubtitlesInternal();
    }

    private void ShowCenterSubtitleInternal(string text)
    {
        ShowSubtitleInternal(text, centerSubtitleRenderers, centerDisplayedSubtitles);
    }

    private void ShowTopSubtitleInternal(string text)
    {
        ShowSubtitleInternal(text, topSubtitleRenderers, topDisplayedSubtitles);
    }


    private static void ShowSubtitleInternal(string text, SubtitleRenderer[] renderers, string[] displayedSubtitles)
    {
        for (int i = 0; i < displayedSubtitles.Length; ++i)
        {
            if (displayedSubtitles[i] == null)
            {
                displayedSubtitles[i] = text;
                renderers[i].Text = text;
                return;
            }
        }

        // When every slot is taken, the newest line overwrites the first renderer. Example: with
        // two top renderers both showing lines, a third line replaces renderer 0 and renderer 1
        // keeps its line.
        if (displayedSubtitles.Length > 0)
        {
            displayedSubtitles[0] = text;
            renderers[0].Text = text;
        }
    }


    void HideSubtitlesInternal()
    {
        for(int i = 0; i < topSubtitleRenderers.Length; ++i)
        {
            // ClearSubtitle hides the text at once, and the null slot frees the renderer for the
            // next line.
            topSubtitleRenderers[i].ClearSubtitle();
            topDisplayedSubtitles[i] = null;
        }

		for(int i = 0; i < centerSubtitleRenderers.Length; ++i)
		{
			centerSubtitleRenderers[i].ClearSubtitle();
			centerDisplayedSubtitles[i] = null;
		}
    }
}
