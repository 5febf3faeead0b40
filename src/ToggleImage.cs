/*
 * Shows one sprite from an on list or an off list on the attached Image, picked by the On flag and
 * the State index. Setting either property updates the sprite. An index below zero or past the end
 * of the chosen list leaves the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleImage : MonoBehaviour
{
	public Sprite[] onSprites;
	public Sprite[] offSprites;

	private Image cachedImage;
    private bool awoken = false;

	private int state = 0;
	public int State
	{
		get { return state; }
		set
		{
			if (state == value)
			{
				return;
			}
			state = value;
			UpdateState ();
		}
	}

	private bool on = true;
	public bool On
	{
		get { return on; }
		set 
		{ 
			on = value;
			UpdateState ();
		}
	}

	private void Awake()
	{
		cachedImage = GetComponent<Image>();
        awoken = true;
	}

	private void UpdateState()
	{
		if (state < 0)
		{
			return;
		}
		if (on)
		{
			if (onSprites == null)
			{
				Debug.LogWarning("On Sprites Missing");
				return;
			}

			if (state < onSprites.Length)
			{
				SetSprite(onSprites[state]);
			}
		}
		else
		{
			if (offSprites == null)
			{
				Debug.LogWarning("Off Sprites Missing");
				return;
			}

			if (state < offSprites.Length)
			{
				SetSprite(offSprites[state]);
			}
		}
	}

	private void SetSprite(Sprite sprite)
	{
        // Lets On or State be set before Awake has run by caching the Image on demand.
        if (!awoken)
        {
            Awake();
        }

		if (cachedImage == null)
		{
			Debug.LogWarning(string.Format("Image Missing from {0}", this.transform.name));
			return;
		}

		cachedImage.sprite = sprite;
	}
}
