/*
 * Keeps a balance score between two item types on levels that have the Balance game mode, and
 * deactivates itself on any other level. Start reads the limit and the two balance entries from
 * the level data, fills the two icon holders with their prefabs and subscribes to item removal.
 * Each removal of the first type moves the score down and each removal of the second type moves it
 * up. UpdateProgressBar turns that score into a dial rotation, a face sprite and animator warning
 * flags, and loses the level once the score reaches the limit.
 */
using UnityEngine;
using Holoville.HOTween;

public class BalanceControl : MonoBehaviour {
	
	public int balanceMax = 0;
	public int BalanceCount{
		get;
		set;
	}
	public GameObject firstItem;
	public GameObject secondItem;
	public GameObject progressCircle;
	private Animator animator;
	public EaseType easeTypeRotate;
	public float durationRotate = 0.2f;
	public float onePointToAngle = 0f;
	private float startAngle = 80f;
	private float maxIndexAngle = 40f;
	private bool blockRotate = false;
	private Level level;
	public SpriteRenderer nel;
	public Sprite norm;
	public Sprite scared;
	
	void Start () {
		
		Level lvlChk = ElementManager.Instance.Get<Level>("LevelMain");
		if(lvlChk.gameModes.ContainsKey(en_GameModes.Balance)){
			animator = GetComponent<Animator>();
			
			balanceMax = ProgressManager.Instance.LevelDataXML.BalanceMax;
			
			level = GameObject.Find("LevelMain").GetComponent<Level>();
			
			// Spreads the 40 degree swing over the limit, e.g. balanceMax 20 gives 2 degrees per
			// point.
			onePointToAngle = maxIndexAngle/balanceMax;
			
			var type = ProgressManager.Instance.LevelDataXML.Balance[0].Type;
			var firstItemPrefab = LevelsManager.GetLevelItemPrefab(type);
			firstItem.ReplaceChildren(firstItemPrefab,true);
			                          
			type = ProgressManager.Instance.LevelDataXML.Balance[1].Type;
			var secondItemPrefab = LevelsManager.GetLevelItemPrefab(type);
			secondItem.ReplaceChildren(secondItemPrefab,true);
			                          
			EventManager.onRemovedItem += EventManager_onRemovedItem;
		}
		else{
			gameObject.SetActive(false);
		}
		
	}
	
	void EventManager_onRemovedItem (ItemBase item)
	{
		// A giant item moves the balance three points at once.
		var damage = item.specialType == ItemBase.SpecialType.Giant ? 3 : 1;
		if((int)item.Type == ProgressManager.Instance.LevelDataXML.Balance[0].Id){
			UpdateProgressBar(-damage);
		}
		else if((int)item.Type == ProgressManager.Instance.LevelDataXML.Balance[1].Id) {
			UpdateProgressBar(damage);
		}
	}
	
	void OnDestroy(){
		EventManager.onRemovedItem -= EventManager_onRemovedItem;
	}
	
	void UpdateProgressBar (int damage)
	{
		BalanceCount += damage;
		// The dial rests at 80 degrees; e.g. a score of -5 at 2 degrees per point gives 70.
		float angle = startAngle + BalanceCount * onePointToAngle;
		
		// Inside the open range of 40 to 120 degrees the dial follows the score. The first time
		// the angle leaves that range, the dial is pinned at the edge on the side of this change,
		// and blockRotate stays true for the rest of this object's life, so later changes no
		// longer rotate it.
		if(angle>(startAngle - maxIndexAngle) && angle<(startAngle + maxIndexAngle) && blockRotate==false){
			HOTween.To(progressCircle.transform, durationRotate, new TweenParms().Prop("rotation", new Vector3(0, 0, angle), false).Ease(easeTypeRotate).Id("rotateTween"));
		}
		else if(blockRotate == false){
			blockRotate = true;
			HOTween.To(progressCircle.transform, durationRotate, new TweenParms().Prop("rotation", new Vector3(0, 0, startAngle + maxIndexAngle * System.Math.Sign(damage)), false).Ease(easeTypeRotate).Id("rotateTween"));
		}
			
		
		// The face turns scared at half the limit in either direction, e.g. from 10 points when
		// balanceMax is 20.
		if(Mathf.Abs(BalanceCount)<balanceMax/2f)
		{
			nel.sprite = norm;
		}
		if(Mathf.Abs(BalanceCount)>=balanceMax/2f)
		{
			nel.sprite = scared;
		}
		
		// Within five points of the limit, the sign of the score picks which of the two warning
		// pop-ups the animator shows; otherwise both are cleared.
		if((balanceMax - Mathf.Abs(BalanceCount))<=5)
		{
			if(BalanceCount<0){
				animator.SetBool("FirstPopUp",true );
				animator.SetBool("SecondPopUp", false);
				
			}
			else
			{
				animator.SetBool("FirstPopUp", false);
				animator.SetBool("SecondPopUp", true);
				
			}
		}
		else
		{
			animator.SetBool("FirstPopUp", false);
			animator.SetBool("SecondPopUp", false);
			
		}
		
		// The score is reset before the level is lost and this object is destroyed, which also
		// unsubscribes it through OnDestroy.
		if(Mathf.Abs(BalanceCount) >= balanceMax){
			BalanceCount = 0;
			SoundManager.Instance.PlayOneSound("balancelost");
			level.LevelLost();
			Destroy(gameObject);
		}
		
	}
	
	public void DestroyBalance()
	{
		Destroy(gameObject);
	}
	
}
