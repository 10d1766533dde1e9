using UnityEngine;

/// <summary>
/// Has only empty Start and OnGUI callbacks, so attaching it draws nothing.
/// </summary>
public class DebugConsoleManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnGUI()
    {
        
    }
}
