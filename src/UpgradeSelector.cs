/*
 * Tracks which upgrade row is selected and applies add or remove actions to the chopper selection
 * screen. Pointer hover calls SetSelectedType, which also moves index. Each Update shows the
 * selected row's indicator and buttons, hides the rest, moves index one row per stick push, and
 * then applies Y to add or X to remove the selected upgrade. All of this pauses while the level
 * select dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSelector: MonoBehaviour
{
    public enum UpgradeType
    {
        ARMOR,
        POWER,
        LADDER
    }

    public SelectChoppa selectChoppa;
    /// <summary>
    /// Indexed by each enum value's integer, so it needs one entry per UpgradeType in declaration
    /// order.
    /// </summary>
    public GameObject[] indicators;
    public UpgradeType selectedType;
    /// <summary>
    /// Latches after one step so that holding the stick moves only one row; cleared only when the
    /// axis reads exactly zero.
    /// </summary>
    private bool moved;
    private int index;
    private int count;
    /// <summary>
    /// Enum values in declaration order; index points into this array.
    /// </summary>
    private System.Array types;

    internal void SetSelectedType(UpgradeType type)
    {
        if(selectChoppa.levelSelectDialog.activeSelf)
        {
            return;
        }

        this.selectedType = type;

        // Counts the position of type within types; for example LADDER gives 2.
        int typeIndex = 0;
        foreach (var t in types)
        {
            if((UpgradeType)t == type)
            {
                break;
            }
            typeIndex++;
        }
        
        index = typeIndex;
    }

    void Start ()
    {
        // Replaces any inspector value with the SelectChoppa found in the scene.
        selectChoppa = FindObjectOfType<SelectChoppa>();
        count = System.Enum.GetValues(typeof(UpgradeType)).Length;
        types = System.Enum.GetValues(typeof(UpgradeType));
    }

    void Update ()
    {
        if(selectChoppa.levelSelectDialog.activeSelf)
        {
            return;
        }

        foreach (UpgradeType type in types)
        {
            var indicator = indicators[(int)type];

            if (type == selectedType)
            {
                indicator.gameObject.SetActive(true);

                // Searches the parent's children including inactive ones, so buttons hidden on an
                // earlier frame can be shown again.
                var buttons = indicator.transform.parent.GetComponentsInChildren<Button>(true);
                foreach (Button b in buttons)
                {
                    b.gameObject.SetActive(true);
                }
            }
            else
            {
                indicator.gameObject.SetActive(false);

                var buttons = indicator.transform.parent.GetComponentsInChildren<Button>(true);
                foreach (Button b in buttons)
                {
                    b.gameObject.SetActive(false);
                }
            }
        }

        if (Input.GetAxis("Vertical") < 0 && !moved)
        {
            index++;
            moved = true;
        }
        else if (Input.GetAxis("Vertical") > 0 && !moved)
        {
            index--;
            moved = true;
        }
        else if (Input.GetAxis("Vertical") == 0)
        {
            moved = false;
        }

        // Keeps index in range; for example pushing down while on LADDER gives 3, which is clamped
        // back to 2.
        index = System.Math.Max(index, 0);
        index = System.Math.Min(index, count - 1);

        // index wins over the stored type every frame; a hovered row stays selected only because
        // SetSelectedType also moved index.
        selectedType = (UpgradeType)(int)types.GetValue(index);

        // Only one action runs per frame, because X is checked only when Y was not pressed.
        if (Input.GetButtonDown("Y"))
        {
            switch(selectedType)
            {
                case UpgradeType.ARMOR:
                    selectChoppa.AddArmor();
                    break;
                case UpgradeType.LADDER:
                    selectChoppa.AddLadder();
                    break;
                case UpgradeType.POWER:
                    selectChoppa.AddEngine();
                    break;
            }
        }
        else if (Input.GetButtonDown("X"))
        {
            switch (selectedType)
            {
                case UpgradeType.ARMOR:
                    selectChoppa.SubtractArmor();
                    break;
                case UpgradeType.LADDER:
                    selectChoppa.SubtractLadder();
                    break;
                case UpgradeType.POWER:
                    selectChoppa.SubtractEngine();
                    break;
            }
        }
    }
}
