/*
 * Passes an input to the shared TouchManager only when it is a drag.
 */
using UnityEngine;

public class DragDetector : MonoBehaviour, IGestureDetector
{
    public void Enqueue(CustomInput currentInput)
    {
        if(currentInput.IsDrag)
            TouchManager.Instance.OnDrag(currentInput);
    }
}
