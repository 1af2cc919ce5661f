/*
 * Shows the player's pending Facebook app requests as a scrollable list of message rows. When
 * onCheckMailbox fires with true it fetches /me/apprequests. The callback parses the JSON and
 * keeps the first ask-life and first send-life request from each sender, deleting later repeats on
 * the server. It then spawns one Message prefab per kept request, stacked downward under this
 * object. Update drags the rows by touch while the list is scrollable and, after release, slides
 * them back toward the top or bottom bound; row clip bounds follow screen orientation, and the
 * mail count drives the counter label and the accept-all button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailBox :MonoBehaviour 
{
	/// <summary>
	/// Row prefab; Start replaces any Inspector value with the Message prefab loaded from
	/// Resources.
	/// </summary>
	public GameObject mes;
	public Transform[] borders;
	/// <summary>
	/// Set by CheckList when a drag ends; while either flag is true, Update animates the rows back
	/// instead of reading touches.
	/// </summary>
	bool moveUp;
	bool moveDown;
	/// <summary>
	/// Set only after a fetch produced more than three rows, and cleared at the start of each fetch
	/// callback.
	/// </summary>
	bool allowScroll;
	RaycastHit2D hit;
	Vector3 ray;
	public List<MailMessage> messages = new List<MailMessage>(); 
	public CatlikeCoding.TextBox.TextBox messagesCount;
	
	/// <summary>
	/// Local y of the next spawned row: it starts at 2.8 and drops by 2.5 per row, so rows sit at
	/// 2.8, 0.3, -2.2, -4.7 and so on. 2.8 is also the top position the snap-back aims for.
	/// </summary>
	float spawnPos = 2.8f;	
	List<MessageElement> elements = new List<MessageElement>();

	/// <summary>
	/// Vertical clip bounds passed to each row's UpdateClipping, one pair for portrait and one for
	/// landscape-left.
	/// </summary>
	const float CLIP_TOP_PORT = 0.39f;
	const float CLIP_DOWN_PORT = 0.48f;
	
	const float CLIP_TOP_LAND = 0.57f;
	const float CLIP_DOWN_LAND = 0.61f;

	/// <summary>
	/// Starts with the portrait pair; RefreshMaterials leaves the pair as it is for any orientation
	/// other than portrait or landscape-left.
	/// </summary>
	float clipTop = CLIP_TOP_PORT;
	float clipDown = CLIP_DOWN_PORT;

	public ButtonControl acceptAll;
	
	void Start () 
	{
		mes = Resources.Load("Prefabs/GUI/Message") as GameObject;	
		messagesCount = ElementManager.Instance.Get<CatlikeCoding.TextBox.TextBox>("MailCount");
		// The collider is the drag target for Scroll's raycast, and it stays off until requests
		// are shown in the inbox window.
		GetComponent<Collider2D>().enabled = false;
		EventManager.onCheckMailbox += HandleonCheckMailbox;
		EventManager.onChangeMails += HandleonChangeMails;
		EventManager.onScreenOrientationChange +=HandleonScreenOrientationChange;
	}

	void HandleonScreenOrientationChange (ScreenOrientation orientation)
	{
		RefreshMaterials();
	}

	void HandleonChangeMails (int count)
	{
		// The button is on only for a positive count; the label shows the exact count up to 10 and
		// "10+" above that.
		acceptAll.SetActiveButton(true);	
		if(count<=0) {
			acceptAll.SetActiveButton(false);	
		}
		if(count<=10) {
			FontManager.Instance.SetTextBoxWithText(messagesCount, count.ToString(), FontManager.Style.NORMAL, 0.0F);	
		}
		else {
			FontManager.Instance.SetTextBoxWithText(messagesCount, "10+", FontManager.Style.NORMAL, 0.0F);	
		}
	}
	
	void getAllRequestsCallback(FBResult result)
	{
		// The reply is ignored unless the inbox window is still current when it arrives.
		if(TouchManager.currentWindow == "WindowInbox") {
			GetComponent<Collider2D>().enabled = true;
			messages.Clear();
			// Old rows are destroyed back to front, and the null check skips rows that were
			// already destroyed.
			for(int i = elements.Count-1; i>= 0; i--) {
				if(elements[i]) {
					Destroy(elements[i].gameObject);
				}
			}
			allowScroll = false;
			// Sender ids already seen for each type, used to keep only the first ask-life and the
			// first send-life request from each friend.
			List<string> asks = new List<string>();
			List<string> sends = new List<string>();

			List<string> moveSends = new List<string>();
			elements.Clear();
			SimpleJSON.JSONNode requests = SimpleJSON.JSON.Parse(result.Text);
			if(requests["data"].Count > 0) {
				for(int i = 0; i <requests["data"].Count; i++) {
					// The type is found by substring in the request's data field, and only the
					// first word of the sender's name is stored.
					if(requests["data"][i]["data"].ToString().Contains("ASK_LIFE")) { // ASK FOR LIFE
						if(!asks.Contains((string)requests["data"][i]["from"]["id"])) {
							messages.Add(new MailMessage((string)requests["data"][i]["from"]["id"],  ((string)requests["data"][i]["from"]["name"]).Split(' ')[0], "ASK_LIFE", (string)requests["data"][i]["id"]));
							asks.Add((string)requests["data"][i]["from"]["id"]);
						}
						else {
							// A repeat request of the same type from the same sender is deleted on
							// the server instead of shown; the reply is only logged.
							FB.API(((string)requests["data"][i]["id"]) + "?access_token="+FB.AccessToken, Facebook.HttpMethod.DELETE, deleteRequestCallback);
						}
					}
					else if(requests["data"][i]["data"].ToString().Contains("SEND_LIFE")) { // SEND LIFE
						if(!sends.Contains((string)requests["data"][i]["from"]["id"])) {
							messages.Add(new MailMessage((string)requests["data"][i]["from"]["id"],  ((string)requests["data"][i]["from"]["name"]).Split(' ')[0], "SEND_LIFE", (string)requests["data"][i]["id"]));
							sends.Add((string)requests["data"][i]["from"]["id"]);
						}
						else {
							FB.API(((string)requests["data"][i]["id"]) + "?access_token="+FB.AccessToken, Facebook.HttpMethod.DELETE, deleteRequestCallback);
						}
					}
					else if(requests["data"][i]["data"].ToString().Contains("SEND_MOVES")) { // SEND MOVES
						// Move gifts are not deduplicated, so every one becomes a row.
						messages.Add(new MailMessage((string)requests["data"][i]["from"]["id"],  ((string)requests["data"][i]["from"]["name"]).Split(' ')[0], "SEND_MOVES", (string)requests["data"][i]["id"]));
						moveSends.Add((string)requests["data"][i]["from"]["id"]);
					}
				}
				// Reset so the new list starts at the top slot.
				spawnPos = 2.8f;
				
				foreach(MailMessage message in messages) {
					GameObject messageObject = Instantiate(mes,new Vector3(0,0,0) , transform.rotation) as GameObject;
					messageObject.transform.parent = transform;
					messageObject.transform.localPosition = new Vector3(0, spawnPos,-0.15f);
					spawnPos -= 2.5f;
					MessageElement element = messageObject.GetComponent<MessageElement>();
					elements.Add(element);
					element.name = message.name;
					element.fID = message.fid;
					element.key = "Messages."+message.data;
					// Packs type, sender id and request id as "type;fid&requestId" for the row to
					// use.
					element.parameter = message.data + ";" + message.fid + "&" + message.id;
					element.Init();
				}

				RefreshMaterials();
				
				// Scrolling is enabled only from four rows on; the fourth row spawns at y -4.7.
				if(elements.Count > 3) {
					allowScroll = true;
				}
				
				Debug.Log(result.Text);
			}
			// Raised even when no requests came back, so the counter and the accept-all button
			// drop to zero.
			EventManager.Instance.OnChangeMails(messages.Count);
		}
	}
	
	void deleteRequestCallback(FBResult result)
	{
		Debug.Log(result.Text);
	}
	
	void OnDestroy() 
	{
		EventManager.onCheckMailbox -= HandleonCheckMailbox;
		EventManager.onChangeMails -= HandleonChangeMails;
		EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
	}

	void HandleonCheckMailbox (bool value)
	{		
		// True starts a fetch; false clears the stored messages and destroys the rows.
		if(value) {
			FB.API("/me/apprequests?access_token="+FB.AccessToken, Facebook.HttpMethod.GET, getAllRequestsCallback);
		}
		else {
			messages.Clear();
			for(int i = elements.Count-1; i>= 0; i--) {
				if(elements[i]) {
					Destroy(elements[i].gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns one hardcoded ask-life row at the top slot through the same setup steps as the fetch
	/// callback, without a network call.
	/// </summary>
	void EditorTest ()
	{
		elements.Clear();
		spawnPos = 2.8f;
		GameObject messageObject = Instantiate(mes,new Vector3(0,0,0) , transform.rotation) as GameObject;
		messageObject.transform.parent = transform;
		messageObject.transform.localPosition = new Vector3(0, spawnPos,-0.15f);
		spawnPos -= 2.5f;
		MessageElement element = messageObject.GetComponent<MessageElement>();
		elements.Add(element);
		element.name = "Dupsko";
		element.fID = "100000000000001";
		element.key = "Messages.ASK_LIFE";
		element.parameter = "ASK_LIFE;100000000000001&234234234324";
		element.Init();
		RefreshMaterials();
	}

	void Update ()
	{
		// With no snap-back pending, touches drive the list; otherwise rows move at 5 units per
		// second until the bound is reached.
		if(allowScroll) {
			if(!moveUp && !moveDown) {
				Scroll();
			}
			else {
				if(moveUp) {
					// Moving up stops once the first row reaches y 2.8, or at once if that row has
					// been destroyed.
					if(elements[0] && elements[0].transform.localPosition.y < 2.8f) {
						foreach(MessageElement el in elements) {
							if(el) {
								el.transform.Translate((Vector3.up * Time.deltaTime)*5f);
							}
						}
					}
					else {
						moveUp = false;
					}
				}
				else if(moveDown) {
					// This stop bound is -2.3, while CheckList starts the move only when the last
					// row is above -2.2.
					if(elements[elements.Count-1] && elements[elements.Count-1].transform.localPosition.y > -2.3f) {
						foreach(MessageElement el in elements) {
							if(el) {
								el.transform.Translate((Vector3.down * Time.deltaTime)*5f);
							}
						}
					}
					else {
						moveDown = false;
					}
				}
				
			}
		}
	}
	
	void Scroll()
	{
		if(Input.touchCount > 0) {
			Touch touch = Input.touches[0];			
			if(touch.phase == TouchPhase.Moved) {
				// A zero-direction raycast tests only the point under Input.mousePosition, so rows
				// move only while that point is on this object's own collider.
				ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);				
				hit = Physics2D.Raycast(ray, Vector2.zero);
				if(hit.transform != null && hit.transform.gameObject == this.gameObject) {
					foreach(MessageElement el in elements) {
						if(el) {
							el.transform.Translate(0, FixTouchDelta(touch), 0);
						}
					}
				}
			}
			// On release, CheckList decides whether the list must spring back.
			if(touch.phase == TouchPhase.Ended) {
				CheckList();
			}
		}
	}
	
	float FixTouchDelta(Touch touch)
	{
		// The touch's deltaPosition covers touch.deltaTime, so scaling by
		// Time.deltaTime/touch.deltaTime gives this frame's share; a zero touch time gives NaN or
		// infinity, which is replaced by 1. Example: 20 px, touch 1/30 s, frame 1/60 s, 160 dpi
		// gives 20*0.5*3/160 = 0.1875 units.
		float frameRatio = Time.deltaTime/touch.deltaTime;
		if(float.IsNaN(frameRatio) || float.IsInfinity(frameRatio))
			frameRatio = 1;
		return ( touch.deltaPosition.y * frameRatio * 3f / Screen.dpi);
	}	
	
	void CheckList()
	{
		// The top bound is checked first: if the first row is below 2.8 the list springs up;
		// otherwise, if the last row is above -2.2, it springs down.
		if(elements[0] && elements[0].transform.localPosition.y < 2.8f) {
			moveUp = true;
		}
		else if(elements[elements.Count-1] && elements[elements.Count-1].transform.localPosition.y > -2.2f) {
			moveDown = true;
		}
	}

	void RefreshMaterials ()
	{
		// Sets the clip pair from the orientation, then pushes it to every live row.
		if(OrientationManager.Instance.CurrentOrientation == ScreenOrientation.Portrait) {
			clipDown = CLIP_DOWN_PORT;
			clipTop = CLIP_TOP_PORT;
		}
		
		if(OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeLeft) {			
			clipDown = CLIP_DOWN_LAND;
			clipTop = CLIP_TOP_LAND;
		}

		foreach(MessageElement element in elements) {
			if(element!= null) {
				element.UpdateClipping(clipTop,clipDown);
			}
		}
	}
	
}
