/*
 * Clips shader-drawn content to a window box and scrolls it, either by dragging or by paging.
 * CalculateBounds projects the window's edges into viewport space, and CalculateCoordinates maps
 * each edge onto -1..1. SetSpriteRenderers writes the results into the shared materials of the
 * template objects as clip floats. When only touchChangePage is set, Update drags the scrollable
 * object along the clipped axis and StayInBounds clamps it. When only buttonChangePage is set,
 * ChangePage tweens it one page at a time. While a transition runs, StartUpdateCoroutine
 * recomputes the clip values every frame until StopUpdateCoroutine or ResetPosition clears
 * duringTransition.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ObjectClipAndScroll : MonoBehaviour {
	public Camera GUICamera;
	public BoxCollider2D windowBounds;
	
	private Vector3 windowBoundsPivot;	
	private Vector3 windowBoundsClipTop;
	private Vector3 windowBoundsClipDown;
	private Vector3 windowBoundsClipRight;
	private Vector3 windowBoundsClipLeft;
	private TweenParms paramChangePage;
	private TweenParms paramNextPage;
	private TweenParms paramPreviousPage;
	private Vector3 newPos;
	
	public float changePageDuration = 1.0f;
	public float changePageDistance = 1.0f;
	public EaseType changePageEaseType;	
	public bool useChangePageDistanceBoundsSize;
	
	private float clip_top;
	private float clip_down;
	private float clip_right;
	private float clip_left;
	
	public GameObject scrollableGameObject;
	private Vector3 rememberScrollableGameObjectPosition;
	
	public GameObject[] templateShaderObjectsToUpdateShader;
	
	public float dragSpeed = 3f;
	private bool duringTransition = false;
	private bool duringPageChanging = false;
	
	public bool DuringTransition{
		get{ return duringTransition; }
		set{ duringTransition = value; }
	}
	
	public bool DuringPageChanging{
		get{ return duringPageChanging; }
		set{ duringPageChanging = value; }
	}
	
	private Vector3 dragOrigin;
	private Vector3 posStart;
	private Vector3 posEnd;
	
	
	
	public bool clipVertical;
	public bool clipHorizontal;
	
	public bool touchChangePage;
	public bool buttonChangePage;
	
	private float scrollable_y_max;
 	private float scrollable_y_min;
	
	private float scrollable_x_max;
 	private float scrollable_x_min;
 	
 	private float scrollable_new_y;	
	private float scrollable_new_x;
	
	
	private bool initialized = false;
	
	public bool Initialized{
				
		get{ return initialized; }
		
	}

	void Awake(){
		
		
	}
	
	// Use this for initialization
	void Start () {
		
		CalculateBounds();
		SetSpriteRenderers();
		
		// Stored once here so that ResetPosition can return the content to where it started.
		rememberScrollableGameObjectPosition = scrollableGameObject.transform.localPosition;
		
		//Calculate change page distance
		if(useChangePageDistanceBoundsSize){
			// When both axes are clipped, the vertical size is used.
			if(clipVertical)
				changePageDistance = windowBounds.bounds.size.y;
			else if(clipHorizontal)
				changePageDistance = windowBounds.bounds.size.x;
		}
		
		initialized = true;		
	}
		
	void OnDestroy(){
		
	}
	
	public void StartUpdateCoroutine(){
		
		// Stopping by name ends any loop started earlier by this same call, so only one recompute
		// loop runs at a time.
		StopCoroutine("UpdateShaderElementCoroutine");
		
		duringTransition = true;
		StartCoroutine("UpdateShaderElementCoroutine");
	}
	
	public void StopUpdateCoroutine(){
		
		duringTransition = false;
	}
	
	
	public void ResetPosition(){
		
		scrollableGameObject.transform.localPosition = rememberScrollableGameObjectPosition;
		
		UpdateBoundsAndShaders();
		
		StopUpdateCoroutine();
	}
	
	public void UpdateBoundsAndShaders(){
		
		CalculateBounds();
		SetSpriteRenderers();
		
	}
	
	IEnumerator UpdateShaderElementCoroutine() {
		
		// The loop ends on the first frame after duringTransition becomes false.
		while(duringTransition){
			
			UpdateBoundsAndShaders();
			
			yield return null;
		}
		
	}
	
	private void CalculateBounds(){
		
		if(clipVertical){
			windowBoundsClipTop = GUICamera.camera.WorldToViewportPoint(new Vector3(windowBounds.transform.position.x, windowBounds.transform.position.y + (windowBounds.bounds.size.y/2), windowBounds.transform.position.z));
			windowBoundsClipDown = GUICamera.camera.WorldToViewportPoint(new Vector3(windowBounds.transform.position.x, windowBounds.transform.position.y - (windowBounds.bounds.size.y/2), windowBounds.transform.position.z));
			
			// The window's top edge feeds the _CLIP_DOWN value and its bottom edge feeds
			// _CLIP_TOP.
			clip_down = CalculateCoordinates(windowBoundsClipTop.y, true);
			clip_top = CalculateCoordinates(windowBoundsClipDown.y, false);
		}
		
		if(clipHorizontal){
			windowBoundsClipRight = GUICamera.camera.WorldToViewportPoint(new Vector3(windowBounds.transform.position.x + (windowBounds.bounds.size.x/2), windowBounds.transform.position.y, windowBounds.transform.position.z));
			windowBoundsClipLeft = GUICamera.camera.WorldToViewportPoint(new Vector3(windowBounds.transform.position.x - (windowBounds.bounds.size.x/2), windowBounds.transform.position.y, windowBounds.transform.position.z));
			
			clip_right = CalculateCoordinates(windowBoundsClipRight.x, true);
			clip_left = CalculateCoordinates(windowBoundsClipLeft.x, false);
		}
		
	}
	
	/// <summary>
	/// Maps a viewport value v onto -1..1 around the screen centre. For top or right this is 2v-1,
	/// and for down or left it is 1-2v. For example, v of 0.8 gives 0.6 for top or right and -0.6
	/// for down or left. Values of 1 or more give 1 (top or right) or -1 (down or left), and values
	/// of 0 or less give the opposite sign.
	/// </summary>
	private float CalculateCoordinates(float sourceValue, bool top_right){
					
					if(top_right){  //TOP  RIGHT
						
						if(sourceValue >= 1){
							return 1;
						} 
						else if(sourceValue < 1 && sourceValue > 0.5f){
							return (sourceValue * 2 - 1);
						} 
						else if(sourceValue == 0.5f){
							return 0;
						} 
						else if(sourceValue < 0.5f && sourceValue > 0f){
							return (sourceValue * 2 - 1);
						} 

						// return -1
						return -1;
					}
					else{	// DOWN LEFT
						
						if(sourceValue >= 1){
							return -1;
						} 
						else if(sourceValue < 1 && sourceValue > 0.5f){
							return (sourceValue * 2 - 1) * -1;
						} 
						else if(sourceValue == 0.5f){
							return 0;
						} 
						else if(sourceValue < 0.5f && sourceValue > 0f){
							return Mathf.Abs(sourceValue * 2 - 1);
						} 

						// return 1
						return 1;
						
					}
			
	}
	
	private void SetSpriteRenderers(){
		
		if(clipVertical){
		
			foreach(GameObject go in templateShaderObjectsToUpdateShader){
				// Setting sharedMaterial changes the material asset itself, so every renderer that
				// uses it is clipped the same way.
				go.renderer.sharedMaterial.SetFloat("_CLIP_TOP", clip_top);
				go.renderer.sharedMaterial.SetFloat("_CLIP_DOWN", clip_down);
			}
		}
		
		if(clipHorizontal){
		
			foreach(GameObject go in templateShaderObjectsToUpdateShader){
				go.renderer.sharedMaterial.SetFloat("_CLIP_LEFT", clip_left);
				go.renderer.sharedMaterial.SetFloat("_CLIP_RIGHT", clip_right);
			}
		}
		
	}
	
	void Update(){
		
		// Dragging is ignored while a transition runs, and when button paging is also enabled.
		if(!duringTransition && touchChangePage && !buttonChangePage){
		
			for(int i=0; i< Input.touchCount; i++){
				switch (Input.GetTouch(i).phase) {
					case TouchPhase.Began:
						{ 
							duringPageChanging = true;
							dragOrigin = Input.mousePosition;
							break;
						}
					 
					case TouchPhase.Ended:
						{
							duringPageChanging = false;
							break;
						}
					 
					case TouchPhase.Moved:{
								// The pointer movement since the last frame becomes a viewport
								// fraction, scaled by dragSpeed and the camera aspect. For
								// example, 100 pixels on a 1000 pixel high screen, with speed 3
								// and aspect 1.5, moves the content 0.45 units.
								Vector3 pos = GUICamera.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
								
								if(clipVertical){
	                				Vector3 d = new Vector3(0, pos.y * dragSpeed * GUICamera.aspect, 0);
	                				scrollableGameObject.transform.Translate(d, Space.World);
								}
								else if(clipHorizontal){
	                				Vector3 d = new Vector3(pos.x * dragSpeed * GUICamera.aspect, 0, 0);
	                				scrollableGameObject.transform.Translate(d, Space.World);
								}
								
								StayInBounds();
								
	              				dragOrigin = Input.mousePosition;
	            			  // Returning after the first moving touch applies one drag per frame
	            			  // and skips the mouse handling below.
	            			  return;
						}
					 	
					case TouchPhase.Stationary:
						{
							
							// A touch held still ends this frame's input handling without moving
							// anything.
							return;
						}
						
					 
					default:
						{
							break;
						}
				}
			}
			
			// if user clicked windows
			if(Input.GetMouseButtonDown(0)){
				duringPageChanging = true;
				dragOrigin = Input.mousePosition;
				return;
			}
			
			if(Input.GetMouseButtonUp(0)){
				duringPageChanging = false;	
			}
			
            // With no mouse movement in this frame there is nothing to drag.
            if (Input.GetAxisRaw("Mouse X") == 0 && Input.GetAxisRaw("Mouse Y") == 0) {
                return;
			}
			
		
			
			if (Input.GetMouseButton(0)) {
				Vector3 pos = GUICamera.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
				
				if(clipVertical){
                	Vector3 d = new Vector3(0, pos.y * dragSpeed * GUICamera.aspect, 0);
                	scrollableGameObject.transform.Translate(d, Space.World);
				}
				else if(clipHorizontal){
                	Vector3 d = new Vector3(pos.x * dragSpeed * GUICamera.aspect, 0, 0);
                	scrollableGameObject.transform.Translate(d, Space.World);
				}
				
				StayInBounds();
				
              	dragOrigin = Input.mousePosition;
              	return;
        	}
		}
	}
	
	/// <summary>
	/// Returns true only when a page tween was started. It refuses while a page change is in
	/// progress or when touch dragging is also enabled. Forward subtracts one page distance and
	/// back adds it, and the target is clamped to the scroll limits before the tween starts.
	/// </summary>
	public bool ChangePage(bool forward){
		
		if(!duringPageChanging && buttonChangePage && !touchChangePage){
			
			duringPageChanging = true;
			
			if(clipVertical){
				
				// Read again on each call so that the page size follows the window's current size.
				if(useChangePageDistanceBoundsSize)
					changePageDistance = windowBounds.bounds.size.y;
				
				float newY;
				
				if(forward)
					newY = ReturnClampBound(scrollableGameObject.transform.position.y - changePageDistance, true);
				else
					newY = ReturnClampBound(scrollableGameObject.transform.position.y + changePageDistance, true);
				
				newPos = new Vector3(scrollableGameObject.transform.position.x, newY, scrollableGameObject.transform.position.z);
				
				paramChangePage = new TweenParms().Prop("position",  newPos).Ease(changePageEaseType).OnComplete(FinishChangePage);
				HOTween.To(scrollableGameObject.transform, changePageDuration, paramChangePage);	
				
				return true;	  
			}
			else  if(clipHorizontal){
				
				if(useChangePageDistanceBoundsSize)
					changePageDistance = windowBounds.bounds.size.x;
				
				float newX;
				
				if(forward)
					newX = ReturnClampBound(scrollableGameObject.transform.position.x - changePageDistance, false);
				else
					newX = ReturnClampBound(scrollableGameObject.transform.position.x + changePageDistance, false);
				
				newPos = new Vector3(newX, scrollableGameObject.transform.position.y, scrollableGameObject.transform.position.z);
				
				paramChangePage = new TweenParms().Prop("position",  newPos).Ease(changePageEaseType).OnComplete(FinishChangePage);
				HOTween.To(scrollableGameObject.transform, changePageDuration, paramChangePage);	
				return true;
				
			}
			else
				return false;
			
		}
		else return false;
		
	}
	
	/// <summary>
	/// Called when the page tween completes, and lets the next page change begin.
	/// </summary>
	public void FinishChangePage(){
		duringPageChanging = false;
	}
	
	
	/// <summary>
	/// Checks the horizontal axis before the vertical one, so if both are enabled only x is clamped
	/// here. For content narrower than the window, its centre stays far enough from the edges that
	/// all of it remains inside; for example, a window 10 wide at 0 with content 4 wide gives a
	/// range of -3 to 3. For wider content the limits swap, so the content always covers the
	/// window; content 16 wide gives -3 to 3 again.
	/// </summary>
	void StayInBounds(){
			
		Vector3 pivot = windowBounds.transform.position;
		
		
		if(clipHorizontal){
			
			//--- horizontal window bounds
			if(scrollableGameObject.collider2D.bounds.size.x <= windowBounds.bounds.size.x){
				scrollable_x_max = pivot.x + (windowBounds.bounds.size.x/2) - (scrollableGameObject.collider2D.bounds.size.x/2);
 				scrollable_x_min = pivot.x - (windowBounds.bounds.size.x/2) + (scrollableGameObject.collider2D.bounds.size.x/2);
			}
			else if(scrollableGameObject.collider2D.bounds.size.x > windowBounds.bounds.size.x){
				scrollable_x_max = pivot.x - (windowBounds.bounds.size.x/2) + (scrollableGameObject.collider2D.bounds.size.x/2);
 				scrollable_x_min = pivot.x + (windowBounds.bounds.size.x/2) - (scrollableGameObject.collider2D.bounds.size.x/2);
			}
			
			//--- keep vertical
			scrollable_new_y = scrollableGameObject.transform.position.y;
			
			//--- clamp horizontal
			scrollable_new_x = Mathf.Clamp(scrollableGameObject.transform.position.x, scrollable_x_min, scrollable_x_max);
				
			
			scrollableGameObject.transform.position = new Vector3(scrollable_new_x, scrollable_new_y, scrollableGameObject.transform.position.z);
				
		}
		else if(clipVertical){
			
			//--- vertical window bounds
			if(scrollableGameObject.collider2D.bounds.size.y <= windowBounds.bounds.size.y){
				scrollable_y_max = pivot.y + (windowBounds.bounds.size.y/2) - (scrollableGameObject.collider2D.bounds.size.y/2);
 				scrollable_y_min = pivot.y - (windowBounds.bounds.size.y/2) + (scrollableGameObject.collider2D.bounds.size.y/2);
			}
			else if(scrollableGameObject.collider2D.bounds.size.y > windowBounds.bounds.size.y){
				scrollable_y_max = pivot.y - (windowBounds.bounds.size.y/2) + (scrollableGameObject.collider2D.bounds.size.y/2);
 				scrollable_y_min = pivot.y + (windowBounds.bounds.size.y/2) - (scrollableGameObject.collider2D.bounds.size.y/2);
			}
			
			//--- keep horizontal
			scrollable_new_x = scrollableGameObject.transform.position.x;
			
			//--- clamp vertical
			scrollable_new_y = Mathf.Clamp(scrollableGameObject.transform.position.y, scrollable_y_min, scrollable_y_max);
				
			
			scrollableGameObject.transform.position = new Vector3(scrollable_new_x, scrollable_new_y, scrollableGameObject.transform.position.z);
			
		}
	}
	
	/// <summary>
	/// Uses the same limits as StayInBounds but clamps a candidate value without moving the object.
	/// It still overwrites the shared scrollable_* fields.
	/// </summary>
	private float ReturnClampBound(float posToClamp, bool isVertical){
			
		if(isVertical){
			
			Vector3 pivot = windowBounds.transform.position;
				
				//--- vertical window bounds
				if(scrollableGameObject.collider2D.bounds.size.y <= windowBounds.bounds.size.y){
					scrollable_y_max = pivot.y + (windowBounds.bounds.size.y/2) - (scrollableGameObject.collider2D.bounds.size.y/2);
	 				scrollable_y_min = pivot.y - (windowBounds.bounds.size.y/2) + (scrollableGameObject.collider2D.bounds.size.y/2);
				}
				else if(scrollableGameObject.collider2D.bounds.size.y > windowBounds.bounds.size.y){
					scrollable_y_max = pivot.y - (windowBounds.bounds.size.y/2) + (scrollableGameObject.collider2D.bounds.size.y/2);
	 				scrollable_y_min = pivot.y + (windowBounds.bounds.size.y/2) - (scrollableGameObject.collider2D.bounds.size.y/2);
				}
				
				//--- clamp vertical
				scrollable_new_y = Mathf.Clamp(posToClamp, scrollable_y_min, scrollable_y_max);
				
				return scrollable_new_y;
		}
		else{
			
			Vector3 pivot = windowBounds.transform.position;
				
				//--- horizontal window bounds
				if(scrollableGameObject.collider2D.bounds.size.x <= windowBounds.bounds.size.x){
					scrollable_x_max = pivot.x + (windowBounds.bounds.size.x/2) - (scrollableGameObject.collider2D.bounds.size.x/2);
	 				scrollable_x_min = pivot.x - (windowBounds.bounds.size.x/2) + (scrollableGameObject.collider2D.bounds.size.x/2);
				}
				else if(scrollableGameObject.collider2D.bounds.size.x > windowBounds.bounds.size.x){
					scrollable_x_max = pivot.x - (windowBounds.bounds.size.x/2) + (scrollableGameObject.collider2D.bounds.size.x/2);
	 				scrollable_x_min = pivot.x + (windowBounds.bounds.size.x/2) - (scrollableGameObject.collider2D.bounds.size.x/2);
				}
				
				//--- clamp horizontal
				scrollable_new_x = Mathf.Clamp(posToClamp, scrollable_x_min, scrollable_x_max);
				
				return scrollable_new_x;
		}
			
			
	}
	
}
