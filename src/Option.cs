/*
 * One row of the options menu. OptionsMenu sets its Label, the Values it can show and the texts
 * its value field must fit (SetAllowedValues), reads and sets the chosen value through Selection,
 * and links the rows for controller navigation through Selectable.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Option : MonoBehaviour
{
    public abstract string Label { get; set; }

    public abstract string[] Values { get; set; }

    public abstract void SetAllowedValues(string[] values);

    public abstract Selectable Selectable { get; }

    public abstract int Selection { get; set; }
}
