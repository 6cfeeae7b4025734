/// <summary>
/// Stores serialized settings: a name, an effect type, and a creation count defaulting to one.
/// </summary>
public class GameEffectType : SYTARABehaviour
{
    [UnityEngine.SerializeField]
    public string prePlayName;

    [UnityEngine.SerializeField]
    public EffectType type;

    [UnityEngine.SerializeField]
    public int createCount = 1;
}
