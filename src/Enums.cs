/*
 * Shared enums naming move directions, sensitivity levels, music modes, pickup kinds and rotation
 * axes.
 */
using UnityEngine;

public enum MoveDirection {
    None = -1,
    West,
    North,
    East,
    South
};

/// <summary>
/// Starting at -2 centres the scale on MEDIUM = 0, running from VLOW = -2 to VHIGH = 2.
/// </summary>
public enum Sensitivity { VLOW = -2, LOW, MEDIUM, HIGH, VHIGH};

public enum MusicMode { Unset = -1, Game, Menu };

public enum PickupType { Gem, Boost, Magnet };

public enum RotationAxis { X, Y, Z };
