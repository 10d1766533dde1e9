using UnityEngine;

/// <summary>
/// The gate at the top of a map world; worlds are numbered from 0 here.
/// </summary>
public class GateItem : MonoBehaviour
{
    public int MyIndex { get; private set; }

    public void SetMyIndex(int index)
    {
        MyIndex = index;
    }
}
