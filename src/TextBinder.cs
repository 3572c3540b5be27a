/*
 * Writes a template into a sibling Text, replacing each "{}" with the property's string value,
 * either every frame or once at start.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TextBinder : PropertySolver
{
    private Text text;
    public String template;

    void Start()
    {
        text = GetComponent<Text>();
        if (!realtime)
        {
            SetValue();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (realtime)
        {
            SetValue();
        }
    }

    private void SetValue()
    {
        var value = template;
        if (localized)
        {
            // With localized set, template is a lookup key; a null result leaves the text
            // unchanged.
            value = LanguageManager.Instance.GetTextValue(template);
        }

        if (value != null)
        {
            text.text = value.Replace("{}", GetStringValue());   
        }
    }
}
