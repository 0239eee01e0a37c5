/*
 * Serializable plain data with public boolean flags, a float timer and an integer level; the
 * constructor leaves every field at its default.
 */
using System;

[System.Serializable]
public class PlayerUnlocks {
    public bool rage;
    public bool coinMagnet;
    public bool coinMagnetOR;
    public float magnetTimer;
    public bool noEnergyLoss;
    public int destructionLevel = 0;

    public PlayerUnlocks() { }
}
