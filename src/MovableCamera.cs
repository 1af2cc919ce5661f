// The world map camera that the player drags; offset is its current scroll offset.
using UnityEngine;

public class MovableCamera : MonoBehaviour
{
    public Vector3 offset;
}
