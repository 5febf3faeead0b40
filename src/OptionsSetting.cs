/*
 * Drives an option row whose value is chosen from a list by moving left and right. Awake caches
 * the label text, the value button with its text and font sizer, and a main menu used for click
 * sounds. Setting Values or Selection redraws the value text from the selected index. It also
 * enables each arrow image only while a move in that direction is possible. MoveEvent maps left
 * and right navigation onto MoveBackEvent and MoveForwardEvent, which clamp the index to the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionsSetting : Option
{
    public Image leftButton;
    public Image rightButton;

    private Text labelTextElement;
    private Text valueTextElement;

    private int selected;
    private string labelText;
    private string[] valueText;

    private FontSizeFromRectSize valueSizer;
    private Selectable selectable;
    private MainMenuGUI mainMenu;


    /// <summary>
    /// The index is stored without a range check, so callers must keep it inside Values;
    /// UpdateValueText indexes the array directly.
    /// </summary>
    public override int Selection
    {
        get
        {
            return selected;
        }

        set
        {
            selected = value;
            UpdateValueText();
            SetButtonVisibility();
        }
    }

    void Awake()
    {
        Transform optionRow = GetComponent<Transform>();

        Transform labelTransform = optionRow.Find("Label");
        labelTextElement = labelTransform.GetComponentInChildren<Text>();

        Transform valueTransform = optionRow.Find("Value/ValueButton");
        valueTextElement = valueTransform.GetComponentInChildren<Text>();
        valueSizer = valueTransform.GetComponent<FontSizeFromRectSize>();
        
        selectable = valueTransform.GetComponent<Button>();
        mainMenu = FindObjectOfType<MainMenuGUI>();
    }

    public override void SetAllowedValues(string[] values)
    {
        valueSizer.allowedTexts = values;
    }

    public override string Label
    {
        get
        {
            return labelText;
        }

        set
        {
            labelText = value;
            UpdateLabelText();
        }
    }

    public override string[] Values
    {
        get
        {
            return valueText;
        }

        set
        {
            // The current index is kept, so it must still be valid for the new array.
            valueText = value;
            UpdateValueText();
            SetButtonVisibility();
        }
    }

    private void UpdateLabelText()
    {
        labelTextElement.text = labelText;
    }

    private void UpdateValueText()
    {
        if (valueText != null)
        {
            valueTextElement.text = valueText[selected];
        }
    }

    private bool CanMoveForward
    { 
        // Example: with three values and selected 1, 2 < 3, so moving forward is allowed; at
        // selected 2 it is not.
        get { return valueText != null && selected + 1 < valueText.Length; }
    }

    private bool CanMoveBack
    {
        get { return valueText != null && selected > 0; }
    }

    public void MoveForwardEvent()
    {
        // The clamp holds the index at the last value, so selected 2 of three stays 2. The button
        // sound still plays even when the index does not change.
        Selection = Mathf.Clamp(selected + 1, 0, (valueText.Length - 1));
        if (mainMenu != null) mainMenu.ButtonSound();
    }

    public void MoveBackEvent()
    {
        Selection = Mathf.Clamp(selected - 1, 0, (valueText.Length - 1));
        if (mainMenu != null) mainMenu.ButtonSound();
    }

    private void SetButtonVisibility()
    {
        // Only the Image components are toggled, so the arrows are hidden while their GameObjects
        // stay active.
        leftButton.enabled = CanMoveBack;
        rightButton.enabled = CanMoveForward;
    }

    public void MoveEvent(AxisEventData eventData)
    {
        switch (eventData.moveDir)
        {
            case MoveDirection.Left:
                MoveBackEvent();
                break;
            case MoveDirection.Right:
                MoveForwardEvent();
                break;
        }
    }

    public override Selectable Selectable
    {
        get
        {
            return selectable;
        }
    }
}
