/*
 * Moves its GameObject across the x-y plane each frame at Speed units per second, and other code
 * can also place it with SetPosition or shift it with MovePosition.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
    public Vector3 Speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Speed (2, 4, 9) over a 0.5 s frame gives an offset of (1, 2, 0), because Speed.z is
        // never used.
        Vector3 offset = new Vector3(Speed.x * Time.deltaTime, Speed.y * Time.deltaTime, 0f);
        MovePosition(offset);
    }

    public void SetPosition(Vector3 pos)
    {
        this.transform.position = pos;
    }

    public void MovePosition(Vector3 offset)
    {
        Vector3 pos = this.transform.position;
        // The current z is kept, so neither per-frame motion nor a caller's offset.z moves the
        // object in depth.
        this.transform.position = new Vector3(pos.x + offset.x, pos.y + offset.y, pos.z);
    }
}
