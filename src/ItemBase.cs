/*
 * A board item whose properties come from an XML element record, looked up through
 * ProgressManager, unless Type has been forced by the setter. It plays named animation clips for
 * idle, damage, falling, landing and filling, and spawns a short-lived effect when destroyed.
 * Mirror items form a light chain: Ref scans the board from an item in a direction chosen by Angle
 * and m_IsRight, stores the first other "Mirror"-tagged cell as m_Next, and links itself as that
 * item's m_Prev. Update then moves the beam end toward m_BeamDest and decides whether the previous
 * mirror passes light on. Ground items switch four border transforms by which neighbours are
 * ground, and Awake must find LevelMain before board-dependent methods run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ItemBase : MonoBehaviour
{
    /// <summary>
    /// Spawned by DestroyItemEffect at the item's position and destroyed after
    /// DestroyedItemLiveTime seconds; when null, no effect appears.
    /// </summary>
    public GameObject DestroyedItemPrefab;
    public float DestroyedItemLiveTime = 2f;
	/// <summary>
	/// Indexed by RecalculateGround as 0 above (Y+1), 1 right (X+1), 2 left (X-1), 3 below (Y-1),
	/// so ground items need at least four entries.
	/// </summary>
	public Transform[] borders;
	/// <summary>
	/// Indexed by SpecialType minus one: Horizontal 0, Vertical 1, Cross 2, Giant 3.
	/// </summary>
	public Transform[] specialEffects;

	public Transform LightHitEffect;

	public GameObject SpecialTile;
	public bool destroyingSpecialByTool;

	public SpecialType specialType;
	public bool destroyingByTool;

	/// <summary>
	/// Together with forceSetType, this overrides the type read from ItemInfo once the Type setter
	/// has been used.
	/// </summary>
	private en_ItemsTypes type;
	private bool forceSetType;

	[HideInInspector]
	public List<ItemBase> Neighbours = new List<ItemBase>();
	
	#region Serialize properties
	/// <summary>
	/// The lookup runs on the first read only; later reads return the cached record.
	/// </summary>
	public GameElementsItemXml ItemInfo
	{
		get
		{
			if(m_ItemInfo == null)
			{
				m_ItemInfo = ProgressManager.Instance.GameElementsXml.ReturnItem(this);
			}
			return m_ItemInfo;
		}
	}

	private GameElementsItemXml m_ItemInfo
	{
		get;
		set;
	}

	/// <summary>
	/// Before any assignment this reads ItemInfo, so it needs ProgressManager; after an assignment
	/// it returns the stored value.
	/// </summary>
	public en_ItemsTypes Type
	{
		get
		{
			if(forceSetType)
			{
				return type;
			}
			return ItemInfo.Type;
		}
		set
		{
			type = value;
			forceSetType = true;
		}
	}
	public int Angle
	{
		get;
		set;
	}
	public bool HasLight
	{
		get;
		set;
	}
	
	/// <summary>
	/// ForceNotSlidable wins over the XML flag, so it can pin an item that the record marks as
	/// slidable.
	/// </summary>
	public bool IsNotSlide
	{
		get
		{
			if(ForceNotSlidable)
			{
				return true;
			}
			return !ItemInfo.IsSlidable;
		}
	}
	
	public bool IsDestroyableByTool
	{
		get
		{
			return ItemInfo.IsDestroyableByTool;
		}
	}
	
	public virtual int DamageCount
	{
		get
		{
			return m_DamageCount;
		}
		// Every assignment, even of the same value, stores the count, may spawn the destroy
		// effect, and restarts a damage clip. Only 1, 2 and 3 pick a clip. For example, setting 2
		// on a Sigil spawns the effect, plays TakeDamage2 and the "sigil2" sound.
		set 
		{
			m_DamageCount = value;
			
			if(Type == en_ItemsTypes.Sigil || Type == en_ItemsTypes.Torch || Level.CheckIsGround(Type))
				DestroyItemEffect();
			
			switch (value)
			{
				case 1:
					PlayAnim(ItemConsts.Anim_Item_TakeDamage1);
                    // On the first hit, a Ground_3 item also shows LightHitEffect.
                    if (Type == en_ItemsTypes.Ground_3)
                        LightHitEffect.gameObject.SetActive(true);

                    if (Type == en_ItemsTypes.Sigil)
                        SoundManager.Instance.PlayOneSound("sigil1");

                    break;
				case 2:
					PlayAnim(ItemConsts.Anim_Item_TakeDamage2);
                    if (Type == en_ItemsTypes.Sigil)
                        SoundManager.Instance.PlayOneSound("sigil2");

                    break;
				case 3:
					PlayAnim(ItemConsts.Anim_Item_TakeDamage3);
                    if (Type == en_ItemsTypes.Sigil)
                        SoundManager.Instance.PlayOneSound("sigil3");

                    break;
			}
		}
	}
	
	
	public bool IsRotated
	{
		get;
		set;
	}	
	
	public bool IsPredifined
	{
		get;
		set;
	}
	
	public bool IsTutorial
	{
		get;
		set;
	}
	
	public bool IsTutorialHelp
	{
		get;
		set;
	}
	
	public bool IsTutorialSelectable
	{
		get;
		set;
	}
	#endregion
	
    
	#region Non serializable properties
	protected Level m_Level;
	protected Gameplay m_Gameplay;
	
	protected int m_DamageCount;
	
	public bool IsAboutToDestroy;
	protected Board m_LevelBoard;
	
	public ExcavationBonus excavationBonus;
	/// <summary>
	/// Links in the mirror chain: Ref sets m_Next to the mirror found and sets that mirror's m_Prev
	/// to this one when it is empty.
	/// </summary>
	protected ItemBase m_Next;

	protected ItemBase m_Prev;

	/// <summary>
	/// When true, the next Ref call sends the beam along the second direction for the current
	/// Angle, and Ref then clears it.
	/// </summary>
	protected bool m_IsRight;

	/// <summary>
	/// The world point the beam end moves toward; Ref places it on the next mirror, or 20 units out
	/// when no mirror is found.
	/// </summary>
	protected Vector3 m_BeamDest;

	/// <summary>
	/// Both are set to LightHitEffect in Start for mirror types: target is moved, and targ is shown
	/// or hidden.
	/// </summary>
	protected Transform target;
	protected Transform targ;
	
	public bool ForceNotSlidable;

	/// <summary>
	/// X and Y truncate the local position to an int, so they match board indices only when the
	/// local position equals the grid cell; RecalculateGround also handles Y == -1.
	/// </summary>
	public int X
	{
		get{return (int)transform.localPosition.x;}
	}
	
	public int Y
	{
		get{return (int)transform.localPosition.y;}
	}
	
	/// <summary>
	/// The order matters because SetSpecialType subtracts one from the numeric value to pick an
	/// effect.
	/// </summary>
	public enum SpecialType
	{
		None,
		Horizontal,
		Vertical,
		Cross,
		Giant
	}
	
	#endregion
	
	/// <summary>
	/// If LevelMain is absent, m_Level, m_Gameplay and m_LevelBoard stay null; Update checks
	/// m_Level, but methods that read the board or ItemSpeed need them set.
	/// </summary>
	protected virtual void Awake()
	{
		this.CheckComponentFields();

		GameObject levelMain = GameObject.Find("LevelMain");
		if(levelMain != null)
		{
			m_Level = levelMain.GetComponent<Level>();
			m_Gameplay = levelMain.GetComponent<Gameplay>();
			m_LevelBoard = levelMain.GetComponent<Board>();
		}
	}

    /// <summary>
    /// A MirrorStart runs Refresh so the chain begins emitting. Every mirror type resets its beam
    /// end to the item's centre, and ground items set their borders once a level exists.
    /// </summary>
    protected virtual void Start()
    {
        PlayAnim(ItemConsts.Anim_Item_Idle);
        if (Type == en_ItemsTypes.MirrorStart)
        {
            Refresh();
        }

        if (Type == en_ItemsTypes.Mirror || Type == en_ItemsTypes.MirrorStart
            || Type == en_ItemsTypes.MirrorEnd)
        {
            targ = LightHitEffect;
            target = LightHitEffect;
            if (target)
            {
                target.localPosition = Vector2.zero;
            }
        }

        if (Level.CheckIsGround(Type) && m_Level != null)
        {
            RecalculateGround();
        }
    }
	
	/// <summary>
	/// Each frame, a lit Mirror or MirrorStart outside epic mode shows its beam end and moves it
	/// toward m_BeamDest. Otherwise the beam end is hidden and the next mirror loses its light.
	/// After that, the item checks whether it can receive light from m_Prev.
	/// </summary>
	protected virtual void Update()
	{
		if(m_Level != null)
		{
			if(Type == en_ItemsTypes.Mirror || Type == en_ItemsTypes.MirrorStart)
			{
				if(HasLight && !m_Level.IsEpicMode)
				{
					targ.gameObject.SetActive(true);
					// The step is 20 units per second; at 60 frames per second that is about 0.33
					// units per frame.
					target.position = Vector3.MoveTowards(target.position, m_BeamDest, Time.deltaTime * 20f);

				}
				else if(!HasLight || (HasLight && m_Level.IsEpicMode))
				{
					// Switching m_Next off here lets darkness spread down the chain one link per
					// frame.
					target.localPosition = Vector3.zero;
					targ.gameObject.SetActive(false);
					
					if(m_Next)
					{
						m_Next.HasLight = false;
					}
				}
			}
			
			// In epic mode a MirrorStart's beam end is forced back and hidden regardless of
			// HasLight.
			if(Type == en_ItemsTypes.MirrorStart && m_Level.IsEpicMode)
			{
				target.localPosition = Vector3.zero;
				targ.gameObject.SetActive(false);
			}
			
			if(m_Prev)
			{
				// These sixteen pairings of m_Prev's angle, this item's angle and their relative
				// position are the ones in which light can enter this mirror; any other pairing
				// turns this item's light off.
				if((m_Prev.Angle == 90 && Angle == 0 && m_Prev.transform.position.x > transform.position.x) ||
						(m_Prev.Angle == 180 && Angle == 0 && m_Prev.transform.position.x > transform.position.x) ||
							(m_Prev.Angle == 180 && Angle == 0 && m_Prev.transform.position.y > transform.position.y) ||
								(m_Prev.Angle == 270 && Angle == 0 && m_Prev.transform.position.y > transform.position.y) ||
									(m_Prev.Angle == 270 && Angle == 90 && m_Prev.transform.position.x < transform.position.x) ||
										(m_Prev.Angle == 270 && Angle == 90 && m_Prev.transform.position.y > transform.position.y) ||
											(m_Prev.Angle == 180 && Angle == 90 && m_Prev.transform.position.y > transform.position.y) ||
												(m_Prev.Angle == 0 && Angle == 90 && m_Prev.transform.position.x < transform.position.x) ||
													(m_Prev.Angle == 0 && Angle == 180 && m_Prev.transform.position.x < transform.position.x) ||
														(m_Prev.Angle == 0 && Angle == 180 && m_Prev.transform.position.y < transform.position.y) ||
															(m_Prev.Angle == 90 && Angle == 180 && m_Prev.transform.position.y < transform.position.y) ||
																(m_Prev.Angle == 270 && Angle == 180 && m_Prev.transform.position.x < transform.position.x) ||
																	(m_Prev.Angle == 0 && Angle == 270 && m_Prev.transform.position.y < transform.position.y) ||
																		(m_Prev.Angle == 90 && Angle == 270 && m_Prev.transform.position.x > transform.position.x) ||
																			(m_Prev.Angle == 90 && Angle == 270 && m_Prev.transform.position.y < transform.position.y) ||
																				(m_Prev.Angle == 180 && Angle == 270 && m_Prev.transform.position.x > transform.position.x))
				{
					if(m_Prev.HasLight)
					{
						// Light passes only after the previous beam end has reached this mirror's
						// position, which MoveTowards reaches exactly; Unity's Vector3 equality is
						// approximate.
						if(m_Prev.target.position == transform.position)
						{
							// In eight of the sixteen pairings the beam leaves by the turned
							// direction, so m_IsRight is set before Ref reads it.
							if((m_Prev.Angle == 180 && Angle == 0 && m_Prev.transform.position.y > transform.position.y) ||
								(m_Prev.Angle == 270 && Angle == 0 && m_Prev.transform.position.y > transform.position.y) ||
									(m_Prev.Angle == 270 && Angle == 90 && m_Prev.transform.position.x < transform.position.x) ||
										(m_Prev.Angle == 0 && Angle == 90 && m_Prev.transform.position.x < transform.position.x) ||
											(m_Prev.Angle == 0 && Angle == 180 && m_Prev.transform.position.y < transform.position.y) ||
												(m_Prev.Angle == 90 && Angle == 180 && m_Prev.transform.position.y < transform.position.y) ||
													(m_Prev.Angle == 90 && Angle == 270 && m_Prev.transform.position.x > transform.position.x) ||
														(m_Prev.Angle == 180 && Angle == 270 && m_Prev.transform.position.x > transform.position.x))
							{
								m_IsRight = true;
							}
							// Ref runs before HasLight is set, so m_BeamDest is ready when the
							// beam end starts moving.
							Ref();
							HasLight = true;
						}
					}
				}
				else
				{
					HasLight = false;
				}
			}
		}
	}	
	
	#region Helper methods
	/// <summary>
	/// Only the two grid cells, found from each item's truncated local position, are exchanged; the
	/// transforms do not move. For example, sel at (2,3) and dest at (2,4) exchange b[2,3] and
	/// b[2,4].
	/// </summary>
	public static void Swap(ItemBase sel, ItemBase dest, ref ItemBase[,] b)
	{
		ItemBase temp = b[(int)sel.transform.localPosition.x, (int)sel.transform.localPosition.y];
		
		b[(int)sel.transform.localPosition.x, (int)sel.transform.localPosition.y] = b[(int)dest.transform.localPosition.x, (int)dest.transform.localPosition.y];
		b[(int)dest.transform.localPosition.x, (int)dest.transform.localPosition.y] = temp;
	}

	public static void SwapMotion(ItemBase a, ItemBase b)
	{
		// Both positions are read before either tween starts, so each item heads for the other's
		// original spot; both tweens use a's ItemSpeed.
		var positionA = a.transform.position;
		var positionB = b.transform.position;
		TweenParms parms = new TweenParms().Prop ("position", positionB).Ease(EaseType.EaseOutQuart);
		HOTween.To(a.transform, a.m_Gameplay.ItemSpeed, parms).WaitForCompletion();
		parms = new TweenParms().Prop ("position", positionA).Ease(EaseType.EaseOutQuart);
		HOTween.To(b.transform, a.m_Gameplay.ItemSpeed, parms).WaitForCompletion();
	}

	/// <summary>
	/// Nothing happens without an Animation component or when the clip is missing; otherwise Stop
	/// then Play restarts the clip even if it is already playing.
	/// </summary>
	public void PlayAnim(string animationName)
	{
		if(!animation)
			return;
		
		if(animation.GetClip(animationName))
		{
			animation.Stop();
			animation.Play(animationName);
		}
	}
	#endregion
	
	
	#region Item Destroy
	public virtual void DestroyItemEffect()
	{
		if(DestroyedItemPrefab != null)
		{
			GameObject destroyedItem = Instantiate(DestroyedItemPrefab, transform.position, Quaternion.identity) as GameObject;
			Destroy(destroyedItem, DestroyedItemLiveTime);
		}
	}

    /// <summary>
    /// Empty in the base; subclasses supply the shrink.
    /// </summary>
    public virtual void ScaleDown()
    {

    }
	
	public void DestroyIn(float time = 0f)
	{
		Destroy(gameObject, time);
	}
	#endregion
	
	public void GoToIdle()
	{
		PlayAnim(ItemConsts.Anim_Item_Idle);
	}

    /// <summary>
    /// Remembered so that UpdateMaterial can apply it again to child renderers later.
    /// </summary>
    Material currentMaterial;
	
	public void SetMaterial(Material material)
	{
        currentMaterial = material;
        var renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in renderers)
        {
            sprite.material = material;
        }
    }

    private void UpdateMaterial()
    {
        var renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in renderers)
        {
            sprite.material = currentMaterial;
        }
    }
	
	/// <summary>
	/// Shared by every item and created once, on the first SetDefaultMaterial call, from the
	/// Sprites/Default shader.
	/// </summary>
	static Material defaultMaterial;

	public void SetDefaultMaterial()
	{
		if (defaultMaterial == null)
			defaultMaterial = new Material(Shader.Find("Sprites/Default"));
        currentMaterial = defaultMaterial;
		SetMaterial(defaultMaterial);
	}
	
	
	/// <summary>
	/// The argument is only checked for null; the cells are taken around this item's X and Y, in
	/// left, right, below, above order, skipping sides off the board. Null cells are added as they
	/// are.
	/// </summary>
	public List<ItemBase> CheckNeighbours(ItemBase item)
	{
		List<ItemBase> neighbours = new List<ItemBase>();
		
		if(item != null)
		{
			if(X - 1 >= 0)
			{
				neighbours.Add(m_LevelBoard.board[X - 1, Y]);
			}
			if(X + 1 <= m_LevelBoard.board.GetUpperBound(0))
			{
				neighbours.Add(m_LevelBoard.board[X + 1, Y]);
			}
			if(Y - 1 >= 0)
			{
				neighbours.Add(m_LevelBoard.board[X, Y - 1]);
			}
			if(Y + 1 <= m_LevelBoard.board.GetUpperBound(1))
			{				
				neighbours.Add(m_LevelBoard.board[X, Y + 1]);
			}
		}
		
		return neighbours;
	}
	
	
	#region Falling
	/// <summary>
	/// Set by Fall and cleared by Land; RecalculateGround does nothing while it is set.
	/// </summary>
	private bool isFalling;
	
	public void Land()
	{
		PlayAnim(ItemConsts.Anim_Item_Landing);
		
		// Non-ground items get the default material back, while ground items redo their borders
		// now that they have a resting cell.
		if(!Level.CheckIsGround(Type))
		{
			SetDefaultMaterial();
		}
		else
		{
			RecalculateGround();
		}
		isFalling = false;
	}
	
	/// <summary>
	/// Must be started as a coroutine; it waits ItemSpeed seconds, matching the move duration, then
	/// calls Land.
	/// </summary>
	public IEnumerator Fall()
	{
		isFalling = true;
		PlayAnim(ItemConsts.Anim_Item_Falling);

		yield return new WaitForSeconds(m_Gameplay.ItemSpeed);
		Land();
	}
	#endregion
	public virtual void Fill()
	{
		PlayAnim(ItemConsts.Anim_Item_Fill);
	}
	
	public virtual void HideAsFilled()
	{
		PlayAnim(ItemConsts.Anim_Item_HideAsFilled);
	}
	
	/// <summary>
	/// Clears this item's and the next mirror's light, plays the move clip and applies Angle as a Z
	/// rotation. Only a MirrorStart then emits again through Ref.
	/// </summary>
	public virtual void Refresh()
	{
		HasLight = false;
		
		PlayAnim(ItemConsts.Anim_Mirror_Move);
		
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, Angle));
		
		if(m_Next)
		{
			m_Next.HasLight = false;
		}
		
		if(Type == en_ItemsTypes.MirrorStart)
		{
			Ref();
			HasLight = true;
		}
	}
	
	public void Ref()
	{
		// A MirrorStart's first scan begins six cells away from it in its output direction; turned
		// scans and other mirrors start at their own cell, and the != this test skips that cell.
		int startIndex = 0;
		if(Type == en_ItemsTypes.MirrorStart)
			startIndex = 6;
		
		// Output direction for each Angle, normal then turned: 0 up then right, 270 right then
		// down, 180 down then left, 90 left then up. For example, a MirrorStart at (3,2) with
		// Angle 0 scans column 3 from y = 8 upward.
		switch(Angle)
		{
			case 0:
			{
				
				if(m_IsRight == false)
				{
					m_BeamDest = new Vector3(transform.position.x, transform.position.y + 20f, 0f);
					
					for(int i = (int)transform.localPosition.y + startIndex; i <= m_LevelBoard.board.GetUpperBound(1); i++)
					{
						if(m_LevelBoard.board[(int)transform.localPosition.x, i].tag == "Mirror")
						{
							if(m_LevelBoard.board[(int)transform.localPosition.x, i] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[(int)transform.localPosition.x, i].transform.position;
								
								m_Next = m_LevelBoard.board[(int)transform.localPosition.x, i];
								// Only the first mirror to link keeps the m_Prev slot; later links
								// do not replace it.
								if(!m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev)
								{
									m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev = this;
								}
								break;
							}
						}
					}
				}
				
				if(m_IsRight == true)
				{
					m_BeamDest = new Vector3(transform.position.x + 20f, transform.position.y, 0f);
					
					for(int i = (int)transform.localPosition.x; i <= m_LevelBoard.board.GetUpperBound(0); i++)
					{
						if(m_LevelBoard.board[i, (int)transform.localPosition.y].tag == "Mirror")
						{
							if(m_LevelBoard.board[i, (int)transform.localPosition.y] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[i, (int)transform.localPosition.y].transform.position;
								
								m_Next = m_LevelBoard.board[i, (int)transform.localPosition.y];
								if(!m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev)
								{
									m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev = this;
								}
								break;
							}
						}
					}
					// Reset so the next call uses the normal direction unless Update sets it
					// again.
					m_IsRight = false;
				}
			}
			break;
			
			case 270:
			{
				if(m_IsRight == false)
				{
					m_BeamDest = new Vector3(transform.position.x + 20f, transform.position.y, 0f);
					
					for(int i = (int)transform.localPosition.x + startIndex; i <= m_LevelBoard.board.GetUpperBound(0); i++)
					{
						if(m_LevelBoard.board[i, (int)transform.localPosition.y].tag == "Mirror")
						{
							if(m_LevelBoard.board[i, (int)transform.localPosition.y] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[i, (int)transform.localPosition.y].transform.position;
								
								m_Next = m_LevelBoard.board[i, (int)transform.localPosition.y];
								if(!m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev)
								{
									m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev = this;
								}
								break;
							}
						}
					}
				}
				
				if(m_IsRight == true)
				{
					m_BeamDest = new Vector3(transform.position.x, transform.position.y - 20f, 0f);
					
					for(int i = (int)transform.localPosition.y; i >= 0; i--)
					{
						if(m_LevelBoard.board[(int)transform.localPosition.x, i].tag == "Mirror")
						{
							if(m_LevelBoard.board[(int)transform.localPosition.x, i] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[(int)transform.localPosition.x, i].transform.position;
								
								m_Next = m_LevelBoard.board[(int)transform.localPosition.x, i];
								if(!m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev)
								{
									m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev = this;
								}
								break;
							}
						}
					}
					m_IsRight = false;
				}
			}
			break;
			
			case 180:
			{
				if(m_IsRight == false)
				{
					m_BeamDest = new Vector3(transform.position.x, transform.position.y - 20f, 0f);
					
					for(int i = (int)transform.localPosition.y - startIndex; i >= 0; i--)
					{
						if(m_LevelBoard.board[(int)transform.localPosition.x, i].tag == "Mirror")
						{
							if(m_LevelBoard.board[(int)transform.localPosition.x, i] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[(int)transform.localPosition.x, i].transform.position;
								
								m_Next = m_LevelBoard.board[(int)transform.localPosition.x, i];
								if(!m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev)
								{
									m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev = this;
								}
								break;
							}
						}
					}
				}
				
				if(m_IsRight == true)
				{
					m_BeamDest = new Vector3(transform.position.x - 20f, transform.position.y, 0f);
					
					for(int i = (int)transform.localPosition.x; i >= 0; i--)
					{
						if(m_LevelBoard.board[i, (int)transform.localPosition.y].tag == "Mirror")
						{
							if(m_LevelBoard.board[i, (int)transform.localPosition.y] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[i, (int)transform.localPosition.y].transform.position;
								
								m_Next = m_LevelBoard.board[i, (int)transform.localPosition.y];
								if(!m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev)
								{
									m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev = this;
								}
								break;
							}
						}
					}
					m_IsRight = false;
				}
			}
			break;
			
			case 90:
			{
				if(m_IsRight == false)
				{
					m_BeamDest = new Vector3(transform.position.x - 20f, transform.position.y, 0f);
					
					for(int i = (int)transform.localPosition.x - startIndex; i >= 0; i--)
					{
						if(m_LevelBoard.board[i, (int)transform.localPosition.y].tag == "Mirror")
						{
							if(m_LevelBoard.board[i, (int)transform.localPosition.y] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[i, (int)transform.localPosition.y].transform.position;
								
								m_Next = m_LevelBoard.board[i, (int)transform.localPosition.y];
								if(!m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev)
								{
									m_LevelBoard.board[i, (int)transform.localPosition.y].m_Prev = this;
								}
								break;
							}
						}
					}
				}
				
				if(m_IsRight == true)
				{
					m_BeamDest = new Vector3(transform.position.x, transform.position.y + 20f, 0f);
					
					for(int i = (int)transform.localPosition.y; i <= m_LevelBoard.board.GetUpperBound(1); i++)
					{
						if(m_LevelBoard.board[(int)transform.localPosition.x, i].tag == "Mirror")
						{
							if(m_LevelBoard.board[(int)transform.localPosition.x, i] != this)
							{
								
								m_BeamDest = m_LevelBoard.board[(int)transform.localPosition.x, i].transform.position;
								
								m_Next = m_LevelBoard.board[(int)transform.localPosition.x, i];
								if(!m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev)
								{
									m_LevelBoard.board[(int)transform.localPosition.x, i].m_Prev = this;
								}
								break;
							}
						}
					}
					m_IsRight = false;
				}
			}
			break;
		}		
	}
	
	public void SetSpecialType(SpecialType specialType)
	{
		// None and Ruins items are ignored. Otherwise Cross (3) turns on specialEffects[2];
		// effects turned on earlier stay active.
		if(specialType == SpecialType.None || Type == en_ItemsTypes.Ruins)
			return;
		
		this.specialType = specialType;
		int index = ((int)specialType)-1;
		specialEffects[index].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Turns each border on when the matching neighbour is not ground or the item sits on that
	/// board edge. For example, on an 8x8 board an item at (0,5) always shows border 2, and an item
	/// at (7,7) shows borders 0 and 1.
	/// </summary>
	public void RecalculateGround()
	{
		if(isFalling)
		{
			return;
		}
		
		if(gameObject != null)
		{
			// Operator precedence groups this as: (Y == -1 and cell (X,0) not ground) or (Y in
			// range and cell above not ground) or Y on the top row.
			if(Y == -1 && !Level.CheckIsGround(m_LevelBoard.board[X, 0].Type) ||
				(Y >= 0 && Y + 1 <= m_LevelBoard.board.GetUpperBound(1) && !Level.CheckIsGround(m_LevelBoard.board[X, Y + 1].Type) ||
				 Y == m_LevelBoard.board.GetUpperBound(1)))
			{
				borders[0].gameObject.SetActive(true);
			}
			else
			{
				borders[0].gameObject.SetActive(false);
			}
			
			if(Y >= 0 && Y <= m_LevelBoard.board.GetUpperBound(1) && X +1 <= m_LevelBoard.board.GetUpperBound(0) && 
				!Level.CheckIsGround(m_LevelBoard.board[X + 1, Y].Type) || X == m_LevelBoard.board.GetUpperBound(0))
			{
				borders[1].gameObject.SetActive(true);
			}
			else
			{
				borders[1].gameObject.SetActive(false);
			}
			
			if(Y >= 0 && Y <= m_LevelBoard.board.GetUpperBound(1) && X - 1 >= 0 && 
				!Level.CheckIsGround(m_LevelBoard.board[X - 1, Y].Type) || X == 0)
			{
				borders[2].gameObject.SetActive(true);
			}
			else
			{
				borders[2].gameObject.SetActive(false);
			}
			
			// Items in row 0 never show the lower border.
			if(Y >= 1 && Y - 1 >= 0 &&
				!Level.CheckIsGround(m_LevelBoard.board[X, Y - 1].Type))
			{
				borders[3].gameObject.SetActive(true);
			}
			else
			{
				borders[3].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Does nothing when no excavationBonus is attached.
	/// </summary>
	public void SetExcavationBonus(ExcavationBonus.BonusType bonusType, int bonusAmount)
	{
		if(excavationBonus != null)
		{
			excavationBonus.SetBonus(bonusType, bonusAmount);
		}
	}
	
	public void InitExcavationBonus(int level, int max)
	{
		if(excavationBonus != null)
		{
			excavationBonus.Init(level, max);
			// Applies currentMaterial again to every child SpriteRenderer after Init has set up
			// the bonus.
			UpdateMaterial();
		}
	}
}

/// <summary>
/// Clip names passed to PlayAnim; a name the Animation lacks is skipped. Fill and HideAsFilled are
/// null until something assigns them.
/// </summary>
class ItemConsts
{
    public static string Anim_Item_TakeDamage2 = "Item_TakeDamage2";
    public static string Anim_Item_TakeDamage1 = "Item_TakeDamage1";
    public static string Anim_Item_TakeDamage3 = "Item_TakeDamage3";
    public static string Anim_Mirror_Move = "Mirror_Move";
    public const string Anim_Item_Landing = "Item_landing";
    public const string Anim_Item_Falling = "Item_falling";
    public const string Anim_Item_Paired = "Item_paired";
    public const string Anim_Item_Idle = "Item_idle";
	public static string Anim_Item_BeIcon = "Item_BeIcon";
	public static string Anim_Item_Fill {get;set;}	
	public static string Anim_Item_HideAsFilled {get;set;}
}
