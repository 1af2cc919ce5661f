/*
 * Lays out shop items in a vertical column, moves them with the first touch while this object's
 * collider is held, and on release tweens the column back inside the first and last anchor
 * positions. Init copies the items, caches the anchor positions and places item i at first.y minus
 * i times delta. Update then moves the items and tells WindowShop which scroll arrows to show,
 * based on whether content lies past each anchor. Clip values on every child sprite and text box
 * hide items outside a border chosen by screen orientation, and are reapplied when the orientation
 * or avatar events fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


public class ScrollManager : MonoBehaviour {
	public enum ScrollMode{
		Horizontal,
		Vertical,
		Pan
	}
	
	/// <summary>
	/// Items in top-to-bottom order; index 0 is compared with the first anchor and the last index
	/// with the last anchor.
	/// </summary>
	public List<GameObject> items = new List<GameObject>();
	public Material matPort;
	public Transform firstPos;
	public Transform lastPos;
	public ScrollMode scrollMode = ScrollMode.Pan;
	/// <summary>
	/// Vertical spacing between neighbouring items in local units, used by ResetPositions, MoveUp
	/// and MoveDown.
	/// </summary>
	public float delta = 0;
	/// <summary>
	/// Below this item count Update neither scrolls nor shows arrows, and OnMouseUp skips the
	/// bounce-back.
	/// </summary>
	public int minItemsToScroll;
	
	public bool initialized = false;
	
	bool moveUp = false;
	bool moveDown = false;
	bool moveLeft = false;
	bool moveRight = false;
	
	bool allowScroll = false;
	
	RaycastHit2D hit;
	Vector3 ray;
	
	/// <summary>
	/// Cached local positions of firstPos and lastPos; FindFirstAndLastItem must run before
	/// ResetPositions or the tweens read them.
	/// </summary>
	Vector3 first;
	Vector3 last;

	WindowShop windowShop;
	bool upArrowShow = false;
	bool downArrowShow = false;

	float landBorder = 0.79f;
	float portBorder = 0.61f;

	void Start () {
		windowShop = FindObjectOfType<WindowShop> ();
		FindFirstAndLastItem ();
		UpdateMaterials (OrientationManager.Instance.CurrentOrientation);
	}

	void Awake()
	{
		EventManager.onScreenOrientationChange += OnScreenOrientationChange;
		EventManager.onAvatarUpdated += OnAvatarUpdated;
	}

	void OnDestroy()
	{
		EventManager.onScreenOrientationChange -= OnScreenOrientationChange;
		EventManager.onAvatarUpdated -= OnAvatarUpdated;
	}

	void OnScreenOrientationChange(ScreenOrientation orientation)
	{
		UpdateMaterials (orientation);
	}

	void OnAvatarUpdated()
	{
		UpdateMaterials (OrientationManager.Instance.CurrentOrientation);
	}
	
	/// <summary>
	/// Destroys every item GameObject and empties the list; Reset below only empties the list and
	/// leaves the objects alive.
	/// </summary>
	public void RemoveAll () {
		foreach (GameObject item in items){
			GameObject.Destroy(item.gameObject);
		}
		items.Clear();
	}
	
	/// <summary>
	/// Order matters: anchors are cached before ResetPositions uses first.y, and clipping is
	/// applied last so the newly added children get the clip material.
	/// </summary>
	public void Init (List<GameObject> itemsToInit, ScrollMode scrollMode = ScrollMode.Pan) {
		items.Clear();
		foreach (GameObject item in itemsToInit){
			items.Add (item);
		}
		this.scrollMode = scrollMode;
		FindFirstAndLastItem ();
		initialized = true;
		ResetPositions();
		UpdateMaterials(OrientationManager.Instance.CurrentOrientation);
	}
	
	public void Reset(){
		items.Clear();
	}
	
	void Update () {
		if (initialized && items.Count >= minItemsToScroll) {
			switch (scrollMode) {
			case ScrollMode.Horizontal:
					ScrollHorizontal ();
					break;
			case ScrollMode.Vertical:
					ScrollVertical ();
					break;
			case ScrollMode.Pan:
					ScrollPan ();
					break;
			}

			// Up arrow when the first item has been pushed above the top anchor, down arrow when
			// the last item sits below the bottom anchor, so content is hidden past that edge.
			upArrowShow = items[0].transform.localPosition.y > first.y;
			downArrowShow = items[items.Count-1].transform.localPosition.y < last.y;

			if (gameObject.activeInHierarchy)
				windowShop.SetScrollArrows (upArrowShow, downArrowShow);

		} else if(gameObject.activeInHierarchy && items.Count < minItemsToScroll) {
			windowShop.SetScrollArrows (false, false);
		}
	}
	
	void OnMouseDown () {
		allowScroll = true;
	}
	
	void OnMouseUp () {
		// Only the vertical bounce-back runs on release, whatever the scroll mode.
		if (items.Count >= minItemsToScroll) {
			CheckVertical();
		}
		allowScroll = false;
	}

	public void UpdateMaterials (ScreenOrientation orientation)
	{
		foreach (GameObject item in items){
			if (item != null)
				item.SetActive(true);
		}

		// Only LandscapeLeft gets the wider landscape border; every other orientation uses the
		// portrait value.
		float border = (orientation == ScreenOrientation.LandscapeLeft) ? landBorder : portBorder;
		
		foreach (SpriteRenderer sr in gameObject.GetComponentsInChildren<SpriteRenderer>()) {
			// Reading sr.material gives each renderer its own material instance, so the same clip
			// value is written per renderer for top and bottom.
			sr.material = matPort;
			sr.material.SetFloat ("_CLIP_TOP", border);
			sr.material.SetFloat ("_CLIP_DOWN", border);
		}
		
		foreach (CatlikeCoding.TextBox.TextBox tb in transform.GetComponentsInChildren<CatlikeCoding.TextBox.TextBox>()) {
			FontManager.Instance.SetClip(tb, border, border);
		}
	}
	
	void ScrollHorizontal () {
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			// allowScroll is true only between OnMouseDown and OnMouseUp on this object's
			// collider, so touches that start elsewhere do not scroll.
			if (touch.phase == TouchPhase.Moved && allowScroll){
				foreach (GameObject item in items){
					item.transform.Translate(FixTouchDeltaX(touch), 0, 0);
				}
			}
		}
	}
	
	void ScrollVertical () {
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved && allowScroll){
				foreach (GameObject item in items){
					item.transform.Translate(0, FixTouchDeltaY(touch), 0);
				}
			}
		}
	}
	
	void ScrollPan () {
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved && allowScroll){
				foreach (GameObject item in items){
					// Pan moves the items on both axes at once.
					item.transform.Translate(FixTouchDeltaX(touch), FixTouchDeltaY(touch), 0);
				}
			}
		}
	}
	
	void CheckVertical () {
		// A first item below the top anchor means the list was dragged down too far, so MoveUp
		// realigns it; otherwise a last item above the bottom anchor means it was dragged up too
		// far.
		if (items[0].transform.localPosition.y < first.y){
			moveUp = true;
		} else if (items[items.Count-1].transform.localPosition.y > last.y){
			moveDown = true;
		}
		Reposition();
	}
	
	void CheckHorizontal () {
		if (items[0].transform.localPosition.x < first.x){
			moveRight = true;
		} else if (items[items.Count-1].transform.localPosition.x > last.x){
			moveLeft = true;
		}
		Reposition();
	}

	/// <summary>
	/// Disables the collider for ten 0.1 s waits, about the 1 s tween length, so no new drag can
	/// start while the items tween back.
	/// </summary>
	IEnumerator WaitForScroll()
	{
		GetComponent<BoxCollider2D>().enabled = false;
		for (int i = 0; i < 10; i++)
			yield return new WaitForSeconds(0.1F);
		GetComponent<BoxCollider2D>().enabled = true;
	}
	
	void Reposition () {
		if (moveUp || moveDown) {
			StartCoroutine(WaitForScroll());
		}
		
		if (moveUp){
			MoveUp();
		} else if (moveDown){
			MoveDown();
		}
	}
	
	void MoveDown () {
		for (int i = 0; i < items.Count; i++) {
			// Targets put the last item on last.y and stack the rest above it by delta: with 3
			// items, delta 1 and last.y -2, the items go to 0, -1 and -2.
			HOTween.To(items[i].transform, 1, "localPosition", new Vector3(items[i].transform.localPosition.x, last.y + ((items.Count-1)*delta - i*delta), items[i].transform.localPosition.z));
		}
		moveDown = false;
	}
	
	void MoveUp () {
		for (int i = 0; i < items.Count; i++) {
			// Puts item 0 on first.y and each following item delta lower, the same layout
			// ResetPositions sets instantly.
			HOTween.To(items[i].transform, 1, "localPosition", new Vector3(items[i].transform.localPosition.x, first.y - i*delta, items[i].transform.localPosition.z));
		}
		moveUp = false;
	}
	
	public void ResetPositions () {
		for (int i = 0; i < items.Count; i++) {
			// Sets z to -1 on every item, whatever its previous depth.
			items[i].transform.localPosition = new Vector3(items[i].transform.localPosition.x, first.y - i*delta, -1f);
		}
	}
	
	void FindFirstAndLastItem () {
		first = firstPos.localPosition;
		last = lastPos.localPosition;
	}
	
	private float FixTouchDeltaY(Touch touch)
	{
		// Scales the touch delta by frame time over touch time so movement stays even when touch
		// samples and frames differ; a zero touch deltaTime gives NaN or infinity, and the scale
		// falls back to 1.
		float deltaTimeScale = Time.deltaTime / touch.deltaTime;
		if(float.IsNaN(deltaTimeScale) || float.IsInfinity(deltaTimeScale))
			deltaTimeScale = 1;
		
		// Converts pixels to inches with Screen.dpi and multiplies by 3: a 30-pixel move at 300
		// dpi with equal times gives 0.3 units.
		return (touch.deltaPosition.y * deltaTimeScale * 3) / Screen.dpi;
	}
	
	private float FixTouchDeltaX(Touch touch)
	{
		float deltaTimeScale = Time.deltaTime / touch.deltaTime;
		if(float.IsNaN(deltaTimeScale) || float.IsInfinity(deltaTimeScale))
			deltaTimeScale = 1;
		
		return 	(touch.deltaPosition.x * deltaTimeScale * 3) / Screen.dpi;
	}
}
