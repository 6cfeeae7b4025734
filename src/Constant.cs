/*
 * Integer codes for block kinds and block options, compared against stored values elsewhere.
 * BlockType leaves 4, 5 and 10 unassigned.
 */
using UnityEngine;
using Spine;

public class BlockType
{
    public const int IDLE = 0;
    public const int NORMAL = 1;
    public const int SHEEP = 2;
    public const int BREAK_WALL = 3;

    public const int WALL = 6;
    public const int CREATE = 7;
    public const int CHICKEN = 8;
    public const int ADD_TURN = 9;
    public const int BONUS = 11;
    public const int CATTLE = 12;
    public const int RABBIT = 13;
    public const int BREAK_WALL2 = 14;
    public const int HIDE_WALL = 15;
    public const int BIND = 16;
    public const int NINJA_SHEEP = 17;
}

public class BlockOption
{
    /// <summary>
    /// Option IDLE is -1, unlike the 0 used by BlockType.IDLE.
    /// </summary>
    public const int IDLE = -1;
    public const int BUBBLE = 1;
    public const int ICE = 2;
}
