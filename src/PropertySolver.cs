/*
 * Reads a public property reached by a dot-separated path from a target object through reflection.
 * Each getter first walks the path, which leaves the final PropertyInfo in the shared prop field
 * and returns the object that owns it. The getter then reads prop from that owner and converts the
 * result.
 */
using System;
using System.Reflection;
using CydeVik.Log;
using UnityEngine;

public class PropertySolver : MonoBehaviour
{
    /**
     * An instance of any object or an instance of a MonoBehaviour. Ignored if a targetObject is set.
     */
    public MonoBehaviour target;
    
    /**
     * An object or a MonoBehaviour instance from which the property is read from. Overrides a set target.
     */
    public object targetObject;

    /**
     * The path from target to a public property
     */
    public string propertyPath;

    /**
     * Whether the text is localized or not
     */
    public bool localized;

    protected PropertyInfo prop;
    public bool realtime = true;

    protected object ResolveFinalProperty()
    {
        return ResolveFinalProperty(propertyPath);
    }
    
    protected object ResolveFinalProperty(String propertyPath)
    {
        // For "Stats.Coins", Stats is read from the target and then Coins is looked up on the
        // runtime type of that value.
        var items = propertyPath.Split('.');
        object parent = null;
        var current = targetObject != null ? targetObject : target;
        for (var i = 0; i < items.Length; i++)
        {
            var item = items[i];
            var type = current.GetType();
            // The last segment is not read here; only its PropertyInfo and owner are kept, so the
            // caller reads the value itself.
            if (i >= items.Length - 1) {
                prop = type.GetProperty(item);
                parent = current;
            } else {
                current = type.GetProperty(item).GetValue(current, null);
                if (current == null) {
                    DebugLog.Log("Null value encountered at " + item + " while traversing " + propertyPath);
                    break;
                }
            }
        }
        return parent;
    }

    public string GetStringValue()
    {
        var parent = ResolveFinalProperty();
        // ToString uses the property's own formatting, so an int 42 becomes "42".
        return prop.GetValue(parent, null).ToString();
    }
    
    public bool GetBoolValue()
    {
        var parent = ResolveFinalProperty();
        // Unboxing cast: the boxed value must be a bool exactly, or the cast throws.
        return (bool) prop.GetValue(parent, null);
    }

    public int GetIntValue()
    {
        var parent = ResolveFinalProperty();
        return (int) prop.GetValue(parent, null);
    }

    public int GetIntValue(String propertyPath)
    {
        var parent = ResolveFinalProperty(propertyPath);
        // prop is overwritten for this path, and the parameterless getters re-resolve propertyPath
        // before reading.
        return (int) prop.GetValue(parent, null);
    }
}
