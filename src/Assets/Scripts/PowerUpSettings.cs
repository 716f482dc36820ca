/*
 * Serializable data pairing a power-up type with its value and range.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpSettings {

    public PowerUp  type;
    public float    value;
    public float    range;
    public int      readableFormat;
}
