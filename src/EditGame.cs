/*
 * Hides its object on Awake through the overridable Init, which subclasses extend.
 */
using UnityEngine;

public class EditGame : SYTARABehaviour
{
    [SerializeField] protected GameController controller;
    
    private void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        gameObject.SetActive(false);
    }
}
