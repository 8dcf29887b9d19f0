/*
 * Plays the countdown sound effect three times at one-second steps from Start, timed with real
 * time so a zero time scale does not stall it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class InGamePauseCount : MonoBehaviour {

    [SerializeField]
    private Animator animator;

    private float timer;
    private int sePlayCnt = 0;

    [SerializeField]
    [FormerlySerializedAs("seIdx")] public int seIdx = 43; // カウントダウン時のSE

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        timer = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
        float t = (Time.realtimeSinceStartup - timer);
        int num = (int)t;

        // Plays at 0, 1 and 2 seconds; at t=1.3, num is 1 and sePlayCnt is 1, so it plays and
        // sePlayCnt becomes 2.
        if (sePlayCnt < 3 && num >= sePlayCnt)
        {
            sePlayCnt++;
            AudioManager.Instance.PlaySE(seIdx, 0f);

        }
    }
}
