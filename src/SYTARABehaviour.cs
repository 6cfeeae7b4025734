using System;
using System.Collections.Generic;
using UnityEngine;

public partial interface ISTZBehaviour
{
    Transform 	transform 		{ get; }
    GameObject 	gameObject 	    { get; }
}

/// <summary>
/// SYTARABehaviour class is for optimizaion GetComponent rule.
/// </summary>
public class SYTARABehaviour : MonoBehaviour, ISTZBehaviour
{
	private Transform _transform;
    private GameObject _gameObject;
    private Dictionary<Type, Component> _componentDic = new Dictionary<Type, Component>();

    /// <summary>
    /// Caches the engine lookup on first access; later reads return the stored reference.
    /// </summary>
    new public Transform transform
    {
        get
        {
            if(_transform == null)
                _transform = base.transform;

            return _transform;
        }
    }

    new public GameObject gameObject
    {
        get
        {
            if (_gameObject == null)
                _gameObject = base.gameObject;

            return _gameObject;
        }
    }
		
    /// <summary>
    /// Type.GetType needs a resolvable name; an unknown name yields null and the dictionary lookup
    /// then throws.
    /// </summary>
    public new Component GetComponent(string typeName)
    {
        Type type = Type.GetType(typeName);
        return GetComponent(type);
    }

	/// <summary>
	/// Stores the result per type. An entry that is null, including a destroyed component, is
	/// looked up again on the next call.
	/// </summary>
	public new Component GetComponent(Type type)
	{
        SetComponent(type);

        return _componentDic[type];
	}

	public new T GetComponent<T>() where T : Component
	{
        Component c = GetComponent(typeof(T));

        if (c != null) return (T)c;
        else return null;
    }
    
	/// <summary>
	/// Returns the cached component when present instead of adding a second one of the same type.
	/// </summary>
	public new T AddComponent<T>() where T : Component
	{
        Type type = typeof(T);

        if (_componentDic.ContainsKey(type) && _componentDic[type] != null)
            return (T)_componentDic[type];

        Component component = gameObject.AddComponent<T>();

        if(component != null)
        {
            // SetComponent refreshes a cached null entry. When there is no entry, it stores what
            // the base lookup returns, which may be an earlier component of the same type.
            SetComponent(type);

            return (T)component;
        }

        return null;
    }

    public new void RemoveComponent<T>() where T : Component
    {
        Type type = typeof(T);
        // Destroy is deferred to the end of the frame, but the cache entry is dropped at once.
        Destroy(GetComponent(type));
        _componentDic.Remove(type);
    }

    private void SetComponent(Type type)
    {
        if (!_componentDic.ContainsKey(type))
            _componentDic.Add(type, base.GetComponent(type));
        else if (_componentDic[type] == null)
            _componentDic[type] = base.GetComponent(type);
    }
}
