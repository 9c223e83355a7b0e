using UnityEngine;

/// <summary>
/// Marks one GUI control; the level lists these in SingleControls by object name.
/// </summary>
public class SingleControlManager : MonoBehaviour
{
}
