/*
 * Drives an option row that shows a label, a single value and a clickable button. Awake finds the
 * Label and Value children and caches their texts, the font sizer and the first child Button, so
 * it must run before any property is set. Values shows only the first element of an assigned
 * array. Event replaces the button's click listener rather than adding another one.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OptionsButton : Option
{
    private UnityAction buttonEventHandler;

    private Selectable selectable;
    private Text labelTextElement;
    private Text valueTextElement;
    private FontSizeFromRectSize valueFontScale;
    private Button cachedButton;

    private string valueText;


    void Awake()
    {
        Transform optionRow = GetComponent<Transform>();
        selectable = optionRow.GetComponentInChildren<Button>();

        Transform labelTransform = optionRow.Find("Label");
        Transform valueTransform = optionRow.Find("Value");

        labelTextElement = labelTransform.GetComponentInChildren<Text>();
        valueTextElement = valueTransform.GetComponentInChildren<Text>();
        valueFontScale = valueTransform.GetComponentInChildren<FontSizeFromRectSize>();
        cachedButton = GetComponentInChildren<Button>();
    }

    public override void SetAllowedValues(string[] values)
    {
        valueFontScale.allowedTexts = values;
    }

    public override string Label
    {
        get { return labelTextElement.text; }
        set
        {
            labelTextElement.text = value;
        }
    }

    public override string[] Values
    {
        get { return new string[] { valueText }; }
        set
        {
            // A null or empty array is ignored, and the previous value stays on screen.
            if (value != null && value.Length > 0)
            {
                valueText = value[0];
                valueTextElement.text = valueText;
            }
        }
    }

    public UnityAction Event
    {
        get { return buttonEventHandler; }
        set
        {
            if (buttonEventHandler != null)
            {
                // Removing the old handler first means that reassigning Event leaves only the
                // handler this property added.
                cachedButton.onClick.RemoveListener(buttonEventHandler);
            }
            buttonEventHandler = value;
            cachedButton.onClick.AddListener(buttonEventHandler);
        }
    }

    public override Selectable Selectable
    {
        get { return selectable; }
    }

    /// <summary>
    /// Plain stored value; setting it changes nothing on screen in this row.
    /// </summary>
    public override int Selection { get; set; }
}
