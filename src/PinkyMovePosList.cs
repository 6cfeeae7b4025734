/*
 * Holds an object type together with a stage number, hurdle number and 2D position, which starts
 * at zero.
 */
using UnityEngine;


public class PinkyMovePosList
{
    private ObjectInfo.ObjectType _type;
    public int stageNum;
    public int hurdleNum;
    public Vector2 position = Vector2.zero;
        
    public ObjectInfo.ObjectType type
    {
        get { return _type; }
        set { _type = value; }
    }
}
