/*
 * Abstract ScriptableObject base for each platform plugin, which receives one built call per
 * request.
 */
using UnityEngine;

public abstract class WeltabexPluginBase : ScriptableObject
{
    public abstract void request(SytaraNativeCall inCall);
}
