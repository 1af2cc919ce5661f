/*
 * Reads a promo code typed on the touch keyboard or scanned as a QR code by the camera, cleans it,
 * and when its length and checksum pass, sends it to GameSparks and grants the rewards in the
 * reply. Events drive the flow: onPromoQR builds the camera plane and decoder and starts
 * StartScan, onPromoQROff tears them down, and onPromoCodeOk validates and sends the current code.
 * Update polls the decoder, closes the camera after 12 seconds, enables OK from 20 cleaned
 * characters, mirrors keyboard text while no plane exists, and clears shown messages after 3
 * seconds. The static code field is the state these paths share.
 */
using UnityEngine;
using System.Collections;
using GarleRia;
using CatlikeCoding.TextBox;

public class PromoCodes : MonoBehaviour {

	/// <summary>
	/// Opened outside this file's code; Update copies its text into code while the camera plane is
	/// absent.
	/// </summary>
	public static TouchScreenKeyboard keyboard;

	/// <summary>
	/// Cleaned code set by HandleonPromoCodeOk; SendCode and ParseAnswer read this field, not code.
	/// </summary>
	string cleanCode = string.Empty;
	public TextBox codeBox;
	public TextBox messageBox;

	/// <summary>
	/// Text last shown in messageBox; while it is non-empty, Update counts toward clearing it.
	/// </summary>
	private string textMessage = string.Empty;

	public static string code = string.Empty;

	private float currentTimeForCamera = 0;
	/// <summary>
	/// Seconds the camera may run before the scan is switched off.
	/// </summary>
	private float timeForCamera = 12.0f;

	private float currentTimeForMessage = 0;
	private float timeForMessage = 3.0f;

	
	private WebCamTexture cameraTexture;
	private Material cameraMat;
	
	public GameObject plane;
	private WebCamDecoder decoder;

	public ButtonControl buttonQR;
	public ButtonControl buttonOK;

	/// <summary>
	/// True while a send is pending, which blocks Update from taking a new scan result.
	/// </summary>
	private bool isSend = false;
	private bool codeWrong = false;
	/// <summary>
	/// Set when a decoder result is taken so it is not handled again; cleared when the result fails
	/// validation or a new scan starts.
	/// </summary>
	private bool caughtCode = false;
	
	public static bool isQRActive = false;
	
	void Start ()
	{
		EventManager.onPromoCodeOk += HandleonPromoCodeOk;
		EventManager.onPromoQR += HandleonPromoQR;
		EventManager.onPromoQROff += HandleonPromoQROff;
	}

	void OnDestroy()
	{
		EventManager.onPromoCodeOk -= HandleonPromoCodeOk;
		EventManager.onPromoQR -= HandleonPromoQR;
		EventManager.onPromoQROff -= HandleonPromoQROff;
	}

	void HandleonPromoQROff ()
	{
		currentTimeForCamera = 0;
		if(keyboard != null) {
			keyboard.text = string.Empty;			
		}
		isQRActive = false;
		code = string.Empty;
		UpdateText(codeBox, code);
		
		if(buttonOK != null) {
			buttonOK.SetActiveButton(false);		
		}
		if(buttonQR != null) {
			buttonQR.SetActiveButton(true);			
		}
		
		if(decoder != null) {
			decoder.StopDecoding();
			decoder.ResetDecoder();
		}
		
		if(plane != null) {
			// Destroyed after a one-second delay, together with the decoder object parented under
			// it.
			Destroy(plane,1f);
		}
	}

	void HandleonPromoQR ()
	{
		// Ignores a second request while a scan is already running.
		if(!isQRActive) {
			isQRActive = true;
			
			if(buttonOK != null) {
				buttonOK.SetActiveButton(false);		
			}
			if(buttonQR != null) {
				buttonQR.SetActiveButton(false);		
			}
			
			plane = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Plane"));
			
			if(gameObject != null) {
				plane.transform.parent = gameObject.transform;
				plane.transform.localPosition = new Vector3(0f,-2.4f, -23f);
			}
			
			code = UpdateText(codeBox, string.Empty);
			textMessage = UpdateText(messageBox, string.Empty);
			
			GameObject decoderObj = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Decoder"));
			decoderObj.transform.parent = plane.gameObject.transform;
			decoder = decoderObj.GetComponent<WebCamDecoder>();
			
			currentTimeForCamera = 0;
			plane.SetActive(true);
			// StartScan finds the plane and decoder already made here and reuses them.
			StartCoroutine(StartScan());
		}
	}

	void HandleonPromoCodeOk ()
	{
		UpdateText(codeBox, string.Empty);

		keyboard = null;
		
		cleanCode = string.Empty;
		
		cleanCode = GetCleanCode(code);
		// Accepted only with exactly 20 characters after cleaning and a passing checksum.
		if(CodeUtils.isChecksumOk(cleanCode)==true && cleanCode.Length == 20) {			
			SendCode();
		}
		else {
			FailedCodeMessage();
		}

		if(buttonOK !=null)
			buttonOK.SetActiveButton(false);
	}


	
	void FailedCodeMessage()
	{
		textMessage = UpdateText(messageBox, ProgressManager.Instance.GetLanguageValue("WindowpromoFailed"));
	}
	

	/// <summary>
	/// Makes sure a plane and a decoder exist, then asks for camera permission on Android and
	/// Windows players. It opens the first camera, requesting 320x480, and waits for the decoder's
	/// coroutine before showing the feed on the plane material. With no camera it raises
	/// onPromoQROff and stops.
	/// </summary>
	IEnumerator StartScan() {
		caughtCode = false;
		if(plane == null) {
			plane = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Plane"));
		}
		
		if(gameObject != null) {
			plane.transform.parent = gameObject.transform;
			plane.transform.localPosition = new Vector3(0f,-2.4f, -23f);
		}
		
		code = UpdateText(codeBox, string.Empty);
		textMessage = UpdateText(messageBox, string.Empty);
		
		if(decoder == null) {
			GameObject decoderObj = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/Decoder"));
			decoderObj.transform.parent = plane.gameObject.transform;
			decoder = decoderObj.GetComponent<WebCamDecoder>();
		}
		
		cameraMat = plane.GetComponent<MeshRenderer>().material;
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer) {
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		}
		
		WebCamDevice[] devices = WebCamTexture.devices;
		if(devices.Length == 0) {
			EventManager.Instance.OnPromoQROff();
			yield break;
		}
		string deviceName = devices[0].name;
		cameraTexture = new WebCamTexture(deviceName,320,480);
		cameraTexture.Stop();
		cameraTexture.Play();
		yield return StartCoroutine(decoder.StartDecoding(cameraTexture));
		
		cameraMat.mainTexture = cameraTexture;
		// Turns the plane about its up axis by the camera's reported video rotation.
		plane.transform.rotation *= Quaternion.AngleAxis(cameraTexture.videoRotationAngle, Vector3.up);
	}


	
	void Update ()
	{
		if(TouchManager.currentWindow == "WindowPromo") {
			if(decoder != null) {
				// A result is taken only when it differs from the current code, no send is pending
				// and no result is already being handled.
				if(decoder.Result.Success && decoder.Result.Text != code && !isSend && !caughtCode) {
					caughtCode = true;
					string scannedText = decoder.Result.Text;
					string cleanCode = string.Empty;
					cleanCode = GetCleanCode(scannedText);
					if(CodeUtils.isChecksumOk(cleanCode)==true && cleanCode.Length==20) {
						code = scannedText;
						Debug.Log("CODE Start: " + code);
						// Two fixed codes, one honoured only in debug builds and one only in
						// release builds, toggle the debug objects instead of being sent.
						if((cleanCode=="6LAGLDVLDEBUGGODMODE" && Debug.isDebugBuild) || (cleanCode=="ABAGLDVLRELEAGODMODE" && !Debug.isDebugBuild)) {
							DebugManager.Instance.DebugObjectsActive = !DebugManager.Instance.DebugObjectsActive;
							textMessage = UpdateText(messageBox, "Debug mode : " + DebugManager.Instance.DebugObjectsActive.ToString());
							if(DebugManager.Instance.DebugObjectsActive) {
								ShopManager.Instance.DownloadNewShopData();
							}
							EventManager.Instance.OnPromoQROff();
						}
						else {
							UpdateText(codeBox, code);
							// Valid scans go through the same onPromoCodeOk path as typed codes,
							// and then the camera is closed.
							EventManager.Instance.OnPromoCodeOk();
							EventManager.Instance.OnPromoQROff();
						}						
					}
					else {
						// Clearing caughtCode lets the next decoder result be tried.
						caughtCode = false;
						code = string.Empty;
						UpdateText(codeBox, code);
						FailedCodeMessage();
					}
				}
				// The camera timeout counts only while a decoder exists, and onPromoQROff resets
				// it.
				currentTimeForCamera += Time.deltaTime;
				if(currentTimeForCamera >= timeForCamera) {
					currentTimeForCamera = 0;
					EventManager.Instance.OnPromoQROff();
				}	
			}

			// OK is enabled from 20 cleaned characters; the exact-20 rule is checked on submit.
			if((GetCleanCode(code)).Length >= 20)
			{
				if(buttonOK != null) {
					if(!buttonOK.isActive) {
						buttonOK.SetActiveButton(true);
					}
				}
			}
			else {
				if(buttonOK != null) {
					if(buttonOK.isActive) {
						buttonOK.SetActiveButton(false);
					}
				}
			}

			if(plane == null) {
				if(keyboard!=null) {
					if(codeBox != null) {
						// When the keyboard text reaches 24 characters it is put back to the
						// previous text held in code, so at most 23 characters stay.
						if(keyboard.text.Length >= 24) {
							keyboard.text = code;
						}
						else {
							code = keyboard.text;
						}
					
						UpdateText(codeBox, code.ToUpper());
					}

				}
			}
		
			// When the message expires, the entered code is cleared along with it.
			if(textMessage!= null && textMessage.Length > 0) {
				currentTimeForMessage += Time.deltaTime;
				if(currentTimeForMessage >= timeForMessage) {
					currentTimeForMessage = 0;
					textMessage = UpdateText(messageBox, string.Empty);	
					code = string.Empty;
					UpdateText(codeBox, code);				
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the text into the box when one is given and returns the text, so callers can store
	/// what was shown in one step; both branches apply the same normal style.
	/// </summary>
	public string UpdateText(TextBox textBox, string text)
	{					
		if(textBox != null) {
			if(textBox.name.Contains("Message")) {
				FontManager.Instance.SetTextBoxWithText(textBox, text, FontManager.Style.NORMAL);
			}	
			else {
				FontManager.Instance.SetTextBoxWithText(textBox, text, FontManager.Style.NORMAL);
			}
		}
		return text;	
	}
	
	/// <summary>
	/// Keeps only what follows "promocodes/" when present, then removes newlines, dashes and spaces
	/// and upper-cases the rest. Example: "ab-cd ef" becomes "ABCDEF".
	/// </summary>
	public static string GetCleanCode(string input)
	{
		string cleaned = input;
		if (cleaned.IndexOf("promocodes/") >= 0)
		{
			// 11 is the length of "promocodes/".
			cleaned = cleaned.Substring(cleaned.IndexOf("promocodes/") + 11);
		}
		// delete new line and -
		cleaned = cleaned.Replace("\n", string.Empty);		
		cleaned = cleaned.Replace("-", string.Empty);
		cleaned = cleaned.Replace(" ", string.Empty);
		cleaned = cleaned.ToUpper();
		return cleaned;
	}

	/// <summary>
	/// Same checks as a scanned code; a valid code is shown and submitted through onPromoCodeOk,
	/// and the camera is closed.
	/// </summary>
	public void SendCodeFromIntent(string intentCode) 
	{
		intentCode = GetCleanCode(intentCode);
		if(CodeUtils.isChecksumOk(intentCode)==true && intentCode.Length==20) {
			code = intentCode;
			UpdateText(codeBox, code);
			EventManager.Instance.OnPromoCodeOk();
			EventManager.Instance.OnPromoQROff();
		}
		else {
			code = string.Empty;
			UpdateText(codeBox, code);
			FailedCodeMessage();
		}
	}
	
	/// <summary>
	/// Without an available, authenticated GameSparks session it only shows the connection message.
	/// A reply with errors does the same; otherwise ParseAnswer handles the script data.
	/// </summary>
	public void SendCode()
	{		
		isSend = true;
		
		if(!GameSparks.Core.GS.Available || !GameSparks.Core.GS.Authenticated) {
			textMessage = UpdateText(messageBox, ProgressManager.Instance.GetLanguageValue("WindowConnectionFailed.Info"));				
			isSend = false;
		}
		else {				
			new GameSparks.Api.Requests.LogEventRequest_SEND_PROMOCODE()
				.Set_PROMO_CODE(cleanCode)
				.Send( (response) => {
					if(response.HasErrors) {
						Debug.LogError(response.Errors.JSON);
						textMessage = UpdateText(messageBox, ProgressManager.Instance.GetLanguageValue("WindowConnectionFailed.Info"));				
						isSend = false;
					}
					else {
						ParseAnswer(response.ScriptData.JSON);
					}
				}
			);
		}
	}

	


	/// <summary>
	/// USED and INCORRECT show a message and stop there; any other answer counts as success. On
	/// success the window closes, each entry of the answer array grants gold or tools by key,
	/// progress is synced or reported and then saved, and the code goes to analytics.
	/// </summary>
	void ParseAnswer(string data) 
	{
		codeWrong = false;
		SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(data);
		if(json["answer"].Value == "USED") {
			codeWrong = true;	
			textMessage = UpdateText(messageBox, ProgressManager.Instance.GetLanguageValue("WindowpromoUsed"));
		}
		else if(json["answer"].Value == "INCORRECT") {
			textMessage = UpdateText(messageBox, ProgressManager.Instance.GetLanguageValue("WindowpromoFailed"));
			codeWrong = true;
		}
		SimpleJSON.JSONNode result = json["answer"];
		
		if(!codeWrong) {
			code = string.Empty;
			isSend = false;
			TouchManager.currentWindow = string.Empty;
			
			EventManager.Instance.OnPromoQROff();
			EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowPromo");
			EventManager.Instance.OnShadowHide();
			TouchManager.Instance.ShowHideableGUI();

			for(int i=0; i < result.Count;i++) {
				// One entry may carry several reward keys; gold also spawns a prize icon showing
				// the amount and plays a sound.
				if(result[i]["GOLD"] != null) {
					int gold = result[i]["GOLD"].AsInt;
					CurrencyManager.AddGold(TransactionType.GOLD, gold);
					GameObject prizeObj = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/PrizeIcon"));
					
					FontManager.Instance.SetTextBoxWithText(prizeObj.GetComponent<PrizeIconScript>().countText,gold.ToString(), FontManager.Style.NORMAL);
					
					SoundManager.Instance.PlayOneSound("star1");
				}
				if(result[i]["TOOL1"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.Spyglass, result[i]["TOOL1"].AsInt, cleanCode);
				}
				if(result[i]["TOOL2"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.Whip, result[i]["TOOL2"].AsInt, cleanCode);
				}
				if(result[i]["TOOL3"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.Shovel, result[i]["TOOL3"].AsInt, cleanCode);
				}
				if(result[i]["TOOL4"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.MagicScroll, result[i]["TOOL4"].AsInt, cleanCode);
				}
				if(result[i]["TOOL5"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.Dynamite, result[i]["TOOL5"].AsInt, cleanCode);
				}
				if(result[i]["TOOL7"] != null) {
					CurrencyManager.AddTool(en_ToolsTypes.Compass, result[i]["TOOL7"].AsInt, cleanCode);
				}
							
			}			
			
			currentTimeForMessage = 0;
			// With Facebook connected, progress is synced to GameSparks; otherwise only the
			// transactions are reported.
			if(FacebookManager.hasFacebookConnected) {
				FacebookManager.Instance.SyncToGS(true, (answer) => 
					{
						FacebookManager.Instance.HideTimeOut();
					}
				);
			}
			else {
				FacebookManager.Instance.ReportTransactions();
			}
			
			StartCoroutine(ProgressManager.Instance.SavePlayerData());
			// Cleaning an already cleaned code returns it unchanged.
			string promoCode = GetCleanCode(cleanCode);
			AnalyticsGlobalScript.SendPromoCode(promoCode, 1);
		}	
		
		// Cleared on every path, including USED and INCORRECT, so a new code can be sent.
		isSend = false;
	}
}
