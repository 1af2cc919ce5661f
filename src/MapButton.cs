/*
 * Handles one world on the carousel. MapScroller calls Init once and then calls Move with a shared
 * angle, and the button places itself on an ellipse around its start position, scales by depth and
 * dims while locked. CheckWorldUnlock picks the lock state from saved progress, shop stars or
 * level progress, and unlock events from EventManager also lead to UnlockWorld. A tap counts only
 * if it is pressed and released on this collider with no drag between, and it opens the world or
 * the unlock window.
 */
using CatlikeCoding.TextBox;
using UnityEngine;

public class MapButton : MonoBehaviour {

    const string COMING_SOON = "COMMING_SOON";
    const string FIRST_WORLD_ID = "Egypt";

    /// <summary>
    /// Set in Init from worldId; such entries skip unlocking, pricing and shading, and only toggle
    /// the lock object.
    /// </summary>
    bool isComingSoon = false;

    /// <summary>
    /// dX, dY and dZ are the ellipse radii from MapScroller, x, y and z are the centre taken from
    /// the start position, and offset is this button's angular slot.
    /// </summary>
    float dX;
    float dZ;
    float dY;
    float x;
    float y;
    float z;
    float initScale;
    float offset;

    BoxCollider2D collider;
    public Animator animator;
    /// <summary>
    /// Set on press only when no drag or wait is active, and cleared on every release.
    /// </summary>
    bool isClick;

    RaycastHit2D hit;
    Vector3 ray;
    Camera camera;
    
    public string worldId;
    
    bool unlocked = false;

    public TextBox textBoxStars;
    public TextBox textBoxName;

    public GameObject locked;
    public GameObject stars;
    public GameObject preview;

    MapScroller mapScroller;

    public TextBox textBoxPrice;

    void Awake() {
        // The handler is removed in OnDestroy so that events don't reach a destroyed button.
        EventManager.onWorldUnlocked += HandleonWorldUnlocked;
    }

    void OnDestroy() {
        EventManager.onWorldUnlocked -= HandleonWorldUnlocked;
    }

    void HandleonWorldUnlocked(string worldId)
    {
        if (this.worldId == worldId) {
            UnlockWorld();
        }
    }
    
    /// <summary>
    /// Must run before Move or CheckWorldUnlock, because both read the centre, radii, collider and
    /// scroller stored here.
    /// </summary>
    public void Init(MapScroller mapScroller, float offset, float dX, float dZ, float dY)
    {
        this.mapScroller = mapScroller;

        x = transform.localPosition.x;
        y = transform.localPosition.y;
        z = transform.localPosition.z;
        this.offset = offset;
        
        this.dX = dX;
        this.dZ = dZ;
        this.dY = dY;

        initScale = transform.localScale.x;
        collider = GetComponent<BoxCollider2D>();

        camera = Camera.main;

        isComingSoon = worldId == COMING_SOON;
    }

    public void CheckWorldUnlock()
    {
        if (isComingSoon) {
            return;
        }
        Debug.Log("Checking unlocking world: " + worldId);
        // Saved unlocks only set local state: there is no animation, no save write and no carousel
        // move, unlike UnlockWorld.
        if (SaveManager.IsWorldUnlocked(worldId))
        {
            Debug.Log("World is unlocked, because of saved progress");
            unlocked = true;
            SetWorldLocked(false);

            Shadow(transform.localPosition.z, dZ);
            
        }
        else
        {
            
            if(ShopManager.Instance.IsWorldUnlocked(worldId)) {
                Debug.Log("World is unlocked, because of stars");
                AnalyticsGlobalScript.SendEvent (AnalyticsCategory.World, AnalyticsAction.Unlocked, worldId, 0);
            }
            if (SaveManager.FindLastAvailableLevelIndex(worldId) > 0)
            {
                Debug.Log("World is unlocked, because of saved levels progress");
            }

            // Stars or any level index above 0 unlock through UnlockWorld, which saves the unlock,
            // focuses the carousel on this world and sets mapScroller.unlocked.
            if (ShopManager.Instance.IsWorldUnlocked(worldId) || SaveManager.FindLastAvailableLevelIndex(worldId) > 0)
            {

                UnlockWorld();
            }
            else
            {
                SetStarsCountToUnlock();
                SetPrice();
            }
        }
    }

    void SetPrice()
    {
        if (isComingSoon) {
            return;
        }
        ShopManager.PriceCategory worldCategory = ShopManager.Instance.GetWorldPriceCategory(worldId);
        if (worldCategory.initialized) {
            string sku = worldCategory.sku;
            string defaultPrice = worldCategory.defaultPrice;
            
            string priceInCurrency = ShopManager.Instance.GetPriceInCurrency(sku);
            // Uses the store price when it is non-empty, otherwise the default price with "$"
            // appended.
            string price = priceInCurrency.Length > 0 ? priceInCurrency : defaultPrice + "$";
            if (textBoxPrice != null) {
                FontManager.Instance.SetTextBoxWithText(textBoxPrice, price, FontManager.Style.NORMAL);
            }
        }
    }

    
    void UnlockWorld()
    {
        // MapScroller.Start reads this flag to skip focusing the last world, so the newly unlocked
        // one stays in front.
        mapScroller.unlocked = true;
        SaveManager.UnlockWorld(worldId);
        mapScroller.MoveToMap(worldId);
        unlocked = true;
        if (worldId != FIRST_WORLD_ID)
        {
            locked.GetComponent<Animator>().SetTrigger("Unlock");
        }
        else
        {
            locked.SetActive(false);
        }

        stars.SetActive(false);
        preview.SetActive(false);

        SetShadow(1f);

    }

    void SetWorldLocked(bool value)
    {
        locked.SetActive(value);
        stars.SetActive(value);
        preview.SetActive(value);
    }

    void SetStarsCountToUnlock()
    {
        int starsCountToUnlockWorld = ShopManager.Instance.GetStarsCountToUnlockWorld(worldId);
        if (starsCountToUnlockWorld > 0)
        {
            int totalStarsCount = SaveManager.GetTotalStarsCount();
            // Shows the owned stars over the required stars, such as "12/30".
            string text = totalStarsCount + "/" + starsCountToUnlockWorld;
            FontManager.Instance.SetTextBoxWithText(textBoxStars, text);
        }
        else
        {
            // No stars are required, so the lock widgets are hidden, but unlocked stays false and
            // a tap still opens the unlock window.
            SetWorldLocked(false);
        }
    }

    void OnMouseDown()
    {
        if (!MapScroller.isDragging && !TouchManager.Instance.isWaiting)
        {
            isClick = true;
            SoundManager.Instance.PlayOneSound("click");
        }
    }

    void OnMouseUp()
    {
        // The release point is raycast again, so dragging off the button and letting go elsewhere
        // doesn't count as a click.
        ray = camera.ScreenToWorldPoint(Input.mousePosition);
        hit = Physics2D.Raycast(ray, Vector2.zero);
        if (hit.transform != null && !MapScroller.isDragging && isClick
            && hit.transform.gameObject == gameObject)
        {
            if (unlocked)
            {
                // Static field read after the scene change to know which world was chosen.
                MapScroller.worldId = worldId;
                EventManager.Instance.OnClick("ChangeWorld", gameObject, "WorldMapScene");
            }
            else
            {
                ElementManager.Instance.Get<WindowUnlockWorld>("WindowUnlockWorld").Init(worldId);
                TouchManager.Instance.HideHideableGUI();
                EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowUnlockWorld");
            }
        }
        isClick = false;
    }

    /// <summary>
    /// Move calls this with false on every frame of motion, and MapScroller.MoveToMap calls it with
    /// true only for the focused map, so only the front world is clickable and animated.
    /// </summary>
    public void SetColliderEnabled(bool enabled)
    {
        textBoxName.gameObject.SetActive(enabled);
        if (isComingSoon) {
            locked.SetActive(enabled);
            return;
        }
        if (enabled)
        {
            collider.enabled = true;

            if (!unlocked)
            {
                SetWorldLocked(true);
            }
            else
            {
                EnableAnimations(true);
            }

        }
        else
        {
            collider.enabled = false;
            EnableAnimations(false);
            SetWorldLocked(false);
        }
    }

    void EnableAnimations(bool value)
    {
        animator.enabled = value;
        ParticleSystem[] particleSystems = animator.GetComponentsInChildren<ParticleSystem>();
        foreach (var particles in particleSystems)
        {
            particles.enableEmission = value;
        }

    }

    /// <summary>
    /// The angle is alpha plus this slot. At alpha = -1.57 (about -π/2) with offset 0, cos is 0 and
    /// sin is -1, so X = x and Z = z - dZ, the front. With offset π/2 the angle is 0, so X = x + dX
    /// and Z = z.
    /// </summary>
    public void Move(float alpha)
    {
        alpha += offset;
        float X = x + dX * Mathf.Cos(alpha);
        float Y = y + dY * Mathf.Sin(alpha);
        float Z = z + dZ * Mathf.Sin(alpha);
        transform.localPosition = new Vector3(X, Y, Z);
        Scale(Z, dZ);

        Shadow(Z, dZ);

        SetColliderEnabled(false);
    }

    void Scale(float z, float distance)
    {
        float min = initScale / 2;
        // Scale falls linearly with depth: when the start z is 0, Z = -dZ gives 1.5× initScale, Z
        // = 0 gives 1×, and Z = dZ gives 0.5×.
        float scale = initScale - (min * z / distance);
        transform.localScale = new Vector3(scale, scale, scale);

    }

    void Shadow(float z, float distance)
    {
        if (isComingSoon) {
            return;
        }
        // Locked worlds are tinted to 60% grey and unlocked ones to full brightness, whatever the
        // depth.
        float shadow = unlocked ? 1 : 0.6f;
        SetShadow(shadow);
    }
    
    void SetShadow(float shadow)
    {
        SpriteRenderer[] sprites = animator.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in sprites)
        {
            sprite.color = new Color(shadow, shadow, shadow);
        }
    }


}
