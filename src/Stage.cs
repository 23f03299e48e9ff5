using UnityEngine;

/// <summary>
/// Base class for stages; subclasses override ControlBoxes.
/// </summary>
public class Stage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }

    public virtual void ControlBoxes()
    {
        
    }
}
