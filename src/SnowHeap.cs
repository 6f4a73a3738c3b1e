using UnityEngine;

/// <summary>
/// Marks the snow heap on the road; Detection removes it when the plough is done.
/// </summary>
public class SnowHeap : MonoBehaviour {

}
