using UnityEngine;

/// <summary>
/// On each square of a piece: a touch on a square of a placed piece picks the whole piece up again.
/// </summary>
public class ClickCollider : MonoBehaviour
{
    void OnMouseDown()
    {
        transform.parent.GetComponent<MoveCub>().StartDrag();
    }
}
