/*
 * Runs the carousel through one angle, alpha, that every MapButton uses to place itself.
 * Horizontal drags change alpha directly, and a quick flick starts the Inertia coroutine. Both end
 * in a snap: a stepping coroutine brings the frontmost map near x = 0, then MoveToMap(int) sets
 * the exact angle, shows the highlight and enables that map. The static isDragging and worldId are
 * shared with MapButton.
 */
using UnityEngine;
using System.Collections;

public class MapScroller : MonoBehaviour
{

    public static bool isDragging = false;
    /// <summary>
    /// About -π/2: a map whose angle equals this has sin = -1, so it is frontmost (lowest z) and
    /// centred (x offset 0).
    /// </summary>
    const float center = -1.57f;

    public MapButton[] maps;
    float alpha;
    IEnumerator moveToMap;

    public float X;
    public float Z;
    public float Y;

    float deltaStart;
    float deltaTime;

    RaycastHit2D hit;
    Vector3 ray;

    bool startTimer;
    /// <summary>
    /// True only once a drag has actually moved the carousel, and required before a flick starts
    /// Inertia.
    /// </summary>
    bool allowTouch;

    float distanceDelta;
    float distance;

    Camera camera;

    public static string worldId;

    public GameObject highlight;

    int index;

    public bool unlocked = false;

    /// <summary>
    /// Wraps in both directions; with 5 maps, index 4 + 1 becomes 0 and index 0 - 1 becomes 4.
    /// </summary>
    void IncrementIndex(int value)
    {
        index += value;

        if (index >= maps.Length)
        {
            index = 0;
        }
        if (index < 0)
        {
            index = maps.Length - 1;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        ConditionsManager.Instance.ConditionsData.GameStatistics.TotalStarsCount = SaveManager.GetTotalStarsCount();
        ConditionsManager.Instance.RefreshAllData();


        TouchManager.Instance.ShowHideableGUI();

        camera = Camera.main;

        // Even spacing, for example 6 maps give 60°, about 1.047 rad between slots.
        float step = 360f / maps.Length;
        distance = Mathf.Deg2Rad * step;

        alpha = center;

        for (int i = 0; i < maps.Length; i++)
        {
            maps[i].Init(this, i * distance, X, Z, Y);
            maps[i].Move(alpha);
        }

        // Unlock checks run only after every map is placed, because UnlockWorld calls MoveToMap,
        // which moves all of them.
        for (int i = 0; i < maps.Length; i++)
        {
            maps[i].CheckWorldUnlock();
        }

        if (!unlocked) {
            MoveToMap(WorldMapScene.LastWorldId);
        }
        unlocked = false;
       
    }

    /// <summary>
    /// Turns 0.01 rad per frame in the direction given by the caller until the map is within 0.5 of
    /// x = 0, then snaps to the exact angle.
    /// </summary>
    public IEnumerator MoveToMap(int i, float step)
    {
        while (Mathf.Abs(0 - maps[i].transform.localPosition.x) > 0.5f)
        {
            alpha += step;
            MoveMaps(alpha);
            yield return null;
        }

        MoveToMap(i);
    }

    public void MoveToMap(int i)
    {
        // Puts map i at the centre angle; for example, with i = 2 and spacing 1.047, alpha = -1.57
        // - 2.094.
        alpha = center - i * distance;

        MoveMaps(alpha);

        SetHighlightActive(true);
        maps[i].SetColliderEnabled(true);
    }

    public void MoveToMap(string worldId)
    {
        // An unknown id falls back to the first map.
        int index = 0;

        for (int i = 0; i < maps.Length; i++)
        {
            if (maps[i].worldId == worldId)
            {
                index = i;
                break;
            }
        }

        MoveToMap(index);
    }

    void Update()
    {
        if (startTimer)
            deltaTime += Time.deltaTime;

        Scroll();
    }

    void SetHighlightActive(bool active)
    {
        if (active && !highlight.activeSelf)
        {
            highlight.SetActive(true);
        }
        else if (!active && highlight.activeSelf)
        {
            highlight.SetActive(false);
        }
    }

    void Scroll()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began)
            {
                StopAllCoroutines();
                deltaStart = touch.position.x;
                deltaTime = 0;
                startTimer = true;
                allowTouch = false;
            }

            if (touch.phase == TouchPhase.Stationary)
            {
                StopAllCoroutines();
                allowTouch = false;
                isDragging = false;
            }
            else
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    StopAllCoroutines();
                    // A drag starts only after 10 pixels of horizontal travel, and only when the
                    // touch is over the scroller or an object tagged Map.
                    if (Mathf.Abs(deltaStart - touch.position.x) >= 10f)
                    {
                        isDragging = true;

                        ray = camera.ScreenToWorldPoint(Input.mousePosition);
                        hit = Physics2D.Raycast(ray, Vector2.zero);
                        
                        if (hit.transform != null)
                        {
                            if (hit.transform.gameObject != null)
                            {
                                if (hit.transform.gameObject == gameObject || hit.transform.gameObject.CompareTag("Map"))
                                {
                                    if (gameObject != null)
                                    {
                                        alpha += FixTouchDelta(touch);
                                        MoveMaps(alpha);
                                        allowTouch = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    isDragging = false;
                    startTimer = false;

                    float dragDistance = deltaStart - touch.position.x;

                    // A flick is a touch of 0.3 s or less that moved the carousel. For example, a
                    // 200 px left swipe at 300 dpi in 0.2 s sets the target to alpha -
                    // 0.2·200·0.03, that is alpha - 1.2 rad.
                    if (deltaTime <= 0.3f && allowTouch)
                    {
                        allowTouch = false;
                        distanceDelta = alpha - deltaTime * (dragDistance * (Screen.dpi / 10000f));
                        deltaTime = 0f;
                        StartCoroutine("Inertia");
                    }
                    else
                    {
                        MoveToNearestMap();
                    }

                }
            }
        }
    }

    void MoveToNearestMap()
    {
        if (moveToMap != null) StopCoroutine(moveToMap);

        int index = GetNearestMapIndex();
        
        // Maps on the right (x ≥ 0) step the angle negative, and maps on the left step it
        // positive.
        float step = maps[index].transform.localPosition.x >= 0 ? -0.01f : 0.01f;
        StartCoroutine(moveToMap = MoveToMap(index, step));
    }

    int GetNearestMapIndex()
    {
        // Nearest means the smallest z, which is frontmost; on a tie the earlier index wins.
        int index = 0;
        float z = maps[0].transform.localPosition.z;
        for (int i = 0; i < maps.Length; i++)
        {
            if (maps[i].transform.localPosition.z < z)
            {
                z = maps[i].transform.localPosition.z;
                index = i;
            }
        }
        return index;
    }

    IEnumerator Inertia()
    {
        // Each frame closes a Time.deltaTime share of the gap to the target, and the loop stops
        // once the gap is within 1 rad or within one map spacing, after which it snaps.
        while (Mathf.Abs(alpha - distanceDelta) > 1)
        {
            alpha = Mathf.Lerp(alpha, distanceDelta, Time.deltaTime);
            if (Mathf.Abs(alpha - distanceDelta) <= distance)
            {
                break;
            }
            MoveMaps(alpha);
            yield return null;
        }

        MoveToNearestMap();
    }

    float FixTouchDelta(Touch touch)
    {
        // Scales the touch delta to this frame's length; when the touch deltaTime is 0 and gives
        // NaN or infinity, it uses 1. The result is 0.5 rad per inch, so 100 px at 200 dpi gives
        // 0.25 rad.
        float deltaTimeScale = Time.deltaTime / touch.deltaTime;

        if (float.IsNaN(deltaTimeScale) || float.IsInfinity(deltaTimeScale))
            deltaTimeScale = 1;

        return touch.deltaPosition.x * deltaTimeScale * 0.5f / Screen.dpi;
    }

    void MoveMaps(float angle)
    {
        // Every move hides the highlight and disables all colliders, and only MoveToMap(int)
        // brings them back for the focused map.
        SetHighlightActive(false);

        for (int i = 0; i < maps.Length; i++)
        {
            maps[i].Move(angle);
        }
    }

   

   
}
