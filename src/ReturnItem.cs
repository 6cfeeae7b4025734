using UnityEngine;

public class ReturnItem : SYTARABehaviour
{
    public ReturnItem()
    {

    }
    private void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
