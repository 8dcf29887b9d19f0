/*
 * Passes press and release inputs to TouchManager; an input flagged both down and up calls start,
 * then end.
 */
using UnityEngine;

public class TouchDetector : MonoBehaviour, IGestureDetector
{
    public void Enqueue(CustomInput currentInput)
    {
        if (currentInput.IsDown)
            TouchManager.Instance.OnTouchStart(currentInput);

        if (currentInput.IsUp)
            TouchManager.Instance.OnTouchEnd(currentInput);
    }
}
