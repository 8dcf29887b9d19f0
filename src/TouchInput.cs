/*
 * Turns Unity UI pointer events into tap, long-tap, drag and flick callbacks for one pointer at a
 * time. OnPointerDown claims a pointer id, Update turns a held press into a long tap after a
 * threshold, and OnPointerUp ends it with either onTap or onLongtapEnd. Beginning a drag moves the
 * id from tap tracking to drag tracking, after which OnDrag reports offsets from the press
 * position and OnEndDrag releases it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// タッチ系インプットイベント処理
public class TouchInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Sentinel meaning no pointer is tracked; Start puts both ids in this state.
    /// </summary>
    const int INVALID_POINTOR_ID = -10000;
    public delegate void TriggerEvent();
    public delegate void DragEvent(Vector2 drag);
    [Header("Long Tap Detect")]
    public float timeLongtapThreshold = 0.4f;
    [Header("Flick Detect")]
    public bool enableFlickDetector = false;
    [Range(0,1000)]
    public float MinFlickDistance = 30f;

    public TriggerEvent onTap;
    public TriggerEvent onLongtapStart;
    public TriggerEvent onLongtapEnd;
    public TriggerEvent onFlickUp;
    public TriggerEvent onFlickDown;
    public TriggerEvent onFlickLeft;
    public TriggerEvent onFlickRight;
    public DragEvent onDraging;
    public TriggerEvent onBeginDrag;
    public TriggerEvent onEndDrag;

    bool isPointorDown;
    float timePointorDown;
    bool isLongtap;

    // 有効なポインターを限定する
    int pointerId;

    int draggingId;
    
    // Use this for initialization
    void Start ()
    {
        pointerId = INVALID_POINTOR_ID;
        draggingId = INVALID_POINTOR_ID;
    }
    
    Vector2 pointorPos;

    void Update()
    {
        if(isPointorDown)
        {
            // Uses unscaled real time, so Time.timeScale does not change the threshold; with 0.4
            // and a press at 10.0 s, onLongtapStart fires on the first frame at or after 10.4 s,
            // and only once because isLongtap blocks repeats.
            if(Time.realtimeSinceStartup-timePointorDown >= timeLongtapThreshold && !isLongtap)
            {
                isLongtap = true;
                if(onLongtapStart != null) onLongtapStart();
            }
        }
    }

    public void CancelTap()
    {
        isPointorDown = false;
        isLongtap = false;
        pointerId = INVALID_POINTOR_ID;
    }

    // IPointerDownHandler
    public void OnPointerDown(PointerEventData eventData)
    {
        // 未設定のみ開始OK
        if(pointerId == INVALID_POINTOR_ID) 
        {
            // Only the first pointer is accepted; others are ignored until pointerId returns to
            // the sentinel through pointer-up or a cancel.
            pointerId = eventData.pointerId;
            pointorPos = eventData.position;
            isPointorDown = true;
            timePointorDown = Time.realtimeSinceStartup;
        }
    }

    // IPointerUpHandler
    public void OnPointerUp(PointerEventData eventData)
    {
        if(pointerId == eventData.pointerId)
        {
            if(isLongtap)
            {
                if(onLongtapEnd != null) onLongtapEnd();
            }
            else
            {
                // isPointorDown is false after CancelTap, so a cancelled press produces no tap.
                if(isPointorDown && onTap != null)
                {
                    onTap();
                }
            }

            isLongtap = false;
            isPointorDown = false;
            pointerId = INVALID_POINTOR_ID;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(draggingId == eventData.pointerId)
        {
            // The offset is from the press position, not the last drag event: a press at y=100
            // dragged to y=140 with MinFlickDistance 30 gives diff.y 40 and fires onFlickUp.
            Vector2 diff = eventData.position - pointorPos;
            if(onDraging != null) onDraging(diff);

            if(enableFlickDetector)
            {
                if(diff.y > MinFlickDistance && onFlickUp != null)
                {
                    onFlickUp();
                }
                if(diff.y < -MinFlickDistance && onFlickDown != null)
                {
                    onFlickDown();
                }
            }
        }
    }

    public void CancelDrag()
    {
        // Clears both tap and drag tracking, so OnEndDrag for the current pointer no longer calls
        // onEndDrag.
        pointerId = INVALID_POINTOR_ID;
        draggingId = INVALID_POINTOR_ID;
        isPointorDown = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(pointerId == eventData.pointerId && !isLongtap)
        {
            // draggingId is copied before CancelTap resets pointerId. Starting a drag cancels the
            // tap, so the later pointer-up is ignored; a press already held as a long tap is not
            // dragged and ends with onLongtapEnd on pointer-up.
            draggingId = pointerId;
            CancelTap();

            if(onBeginDrag != null) onBeginDrag();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(draggingId == eventData.pointerId)
        {
            if(onEndDrag != null) onEndDrag();
            draggingId = INVALID_POINTOR_ID;
        }
    }
}
