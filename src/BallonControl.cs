/*
 * Moves the player avatar across the world map. SetStartPos waits until the map's level controls
 * exist, then puts the avatar on the last available level and faces it toward the next level.
 * MoveTo waits two seconds, waits for that placement, and then polls until no tween is playing, no
 * window is open and touch input is not waiting. Only then does it tween the avatar to the target.
 * FinishMoveTo restarts the level-button particles and asks the world map to start the current
 * level.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

public class BallonControl : MonoBehaviour {

	public ParticleSystem levelButtonEffect;
	private TweenParms paramPos;
	private bool duringTransform = false;
	private bool initialized = false;
	private WorldMapScene worldMap;
	public bool allowMove = false;
	
	public bool DuringTransform{
		get{ return duringTransform; }
		set{ duringTransform = value;}
	}
	
	public bool Initialized{
		get{ return initialized; }
	}
	
	// Use this for initialization
	void Start () {
		
		worldMap = FindObjectOfType<WorldMapScene>().GetComponent<WorldMapScene>();
		
		StartCoroutine(SetStartPos());
	}
	
	void OnDestroy(){
				
	}
	
	//--- functions
	private bool CheckIsNoWindows(){
		
		// True only while no tween is playing, no GUI window is named as current and the touch
		// manager is not waiting.
		if(HOTween.GetAllPlayingTweens().Count <= 0 && TouchManager.currentWindow.Equals(string.Empty) && TouchManager.Instance.isWaiting == false )
			return true;
		
		return false;
		
	}
	void AllowAvatarMove(bool value)
	{
		allowMove = value;
	}
	//--- coroutines
	public IEnumerator SetStartPos(){
		while(!ProgressManager.Instance.MapLevelControlsInitialized){
			yield return null;
		}
		// Level Ids index MapLevelControls after subtracting one.
		int currentLevel = ProgressManager.Instance.FindLastAvailableLevel().Id - 1;
		
		WorldMapScene worldmap = ElementManager.Instance.Get("WorldMapSceneComponentId").GetComponent<WorldMapScene>();
		
		Vector3 tempPos = worldmap.MapLevelControls[currentLevel].transform.position;
		gameObject.transform.position = new Vector3(tempPos.x, tempPos.y, gameObject.transform.position.z);
		SetParticle(true);
		
		// On the last level the avatar compares against its own level's position, which is never
		// greater, so it faces left.
		if(currentLevel < worldmap.MapLevelControls.Length - 1)
			SetAvatarView(transform.position.x < worldmap.MapLevelControls[currentLevel + 1].transform.position.x);
		else
			SetAvatarView(transform.position.x < worldmap.MapLevelControls[currentLevel].transform.position.x);
		
		initialized = true;
	}
	
	public IEnumerator MoveTo(Vector3 targetPos, float durationTime, EaseType easeType){
		
		yield return new WaitForSeconds(2);
		
		while(!initialized)		
			yield return null;
		
		// allowMove can also be set from outside through AllowAvatarMove; otherwise this loop
		// polls every tenth of a second.
		while(!allowMove)
		{
			if(CheckIsNoWindows())
				allowMove = true;
			
			yield return new WaitForSeconds(0.1f);
		}
		
		SoundManager.Instance.PlayOneSound("footsteps");
		SetAvatarView(transform.position.x < targetPos.x);
		SetParticle(false);
		duringTransform = true;

		paramPos = new TweenParms().Prop("position",  new Vector3(targetPos.x, targetPos.y, gameObject.transform.position.z)).Ease(easeType).OnComplete(FinishMoveTo);
		HOTween.To(this.transform, durationTime, paramPos);	
	}
	
	/// <summary>
	/// Only x and y are compared, so a target that differs only in depth gives zero duration.
	/// </summary>
	public float CalculateDuration(Vector3 targetPos, float durationTime)
	{
		Vector2 targPos = new Vector2(targetPos.x,targetPos.y);
		Vector2 currPos = new Vector2(transform.position.x,transform.position.y);
		if(targPos == currPos)
			return 0;
		else
			return durationTime;
	}
	
	private void FinishMoveTo(){
		SetParticle(true);
		StartCoroutine(worldMap.StartCurrentLevel());
		duringTransform = false;
	}
	
	private void SetAvatarView(bool isRight){
		
		Vector3 avatarScale = transform.localScale;
		
		// Facing is the sign of the x scale, and its size is kept.
		if(isRight)
			avatarScale.x = Mathf.Abs(avatarScale.x);
		else
			avatarScale.x = Mathf.Abs(avatarScale.x) * -1;
		
		transform.localScale = avatarScale;
	}
	
	private void SetParticle(bool value){
		if(levelButtonEffect)
		{
			if(value)
			levelButtonEffect.Play();
			else
				levelButtonEffect.Stop();
		}
	}
	
}
