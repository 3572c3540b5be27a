/*
 * Defines three mission difficulty levels, ordered easiest to hardest, with EASY as the default
 * value.
 */
using UnityEngine;

public enum MissionDifficulty
{
    EASY,
    MEDIUM,
    HARD
}
