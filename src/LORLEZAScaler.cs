using System;
using System.Linq;
using UnityEngine;


public enum en_ScalerModes
{
    Free,
    Proportional,
    ProportionalMax
};

[DisallowMultipleComponent]
[ExecuteInEditMode]
public class LORLEZAScaler : MonoBehaviour 
{
    public Vector2 BaseSize = new Vector2(100, 100);
    /// <summary>
    /// Object scale
    /// </summary>
    [Tooltip("Object scale")]
    public Vector3 BaseScale = new Vector3(1, 1, 1);
    public bool IncludeChildren = false;
    public en_ScalerModes Mode;

    public en_VerticalAlign Editor_BoundsVerticalAlign = en_VerticalAlign.Middle;
    public en_HorizontalAlign Editor_BoundsHorizontalAlign = en_HorizontalAlign.Middle;

    public Vector3 FinalSize
    {
        get
        { 
            return Vector3.Scale(BaseSize, BaseScale);
        }
    }

    public void Awake()
    {
        RefreshScale();
    }

    public Vector3 RefreshScale()
    {
        Bounds? bounds = this.gameObject.GetSize(IncludeChildren);
        Vector3 previusGlobalScale = this.transform.localScale;
        if (!bounds.HasValue)
            this.transform.localScale = Vector3.one;
        else
        {
            Vector3 size = bounds.Value.size;
            switch (Mode)
            {
                case en_ScalerModes.Free:
                    this.transform.localScale = Vector3.Scale(new Vector3
                        {
                            x = BaseSize.x / (size.x == 0.0f ? 1.0f : size.x),
                            y = BaseSize.y / (size.y == 0.0f ? 1.0f : size.y),
                            z = 1
                        },
                        BaseScale);
                    break;
                case en_ScalerModes.Proportional:
                    float min = Math.Min(BaseSize.x / (size.x == 0.0f ? 1.0f : size.x), BaseSize.y / (size.y == 0.0f ? 1.0f : size.y));
                    this.transform.localScale = Vector3.Scale(new Vector3(min, min, 1), BaseScale);
                    break;
                case en_ScalerModes.ProportionalMax:
                    float max = Math.Max(BaseSize.x / (size.x == 0.0f ? 1.0f : size.x), BaseSize.y / (size.y == 0.0f ? 1.0f : size.y));
                    this.transform.localScale = Vector3.Scale(new Vector3(max, max, 1), BaseScale);
                    break;
            }
        }

        if (this.transform.localScale != previusGlobalScale)
            RefreshParentScale(this.transform.parent);

        return this.transform.localScale;
    }

    public static void RefreshParentScale(Transform transform)
    {
        if (transform == null)
            return;

        LORLEZAScaler lScaler = transform.GetComponent<LORLEZAScaler>();
        if (lScaler && lScaler.IncludeChildren)
        {
            lScaler.RefreshScale();
        }
        else
        {
            if (transform.parent != null)
                RefreshParentScale(transform.parent);
        }
    }

    public void OnValidate()
    {
        RefreshScale();
    }
    
    
    public void OnTransformChildrenChanged()
    {
        RefreshScale();
    }

    /// <summary>
    /// Add LORLEZAScaler to object and return it
    /// </summary>
    public static LORLEZAScaler AddToObject(GameObject t_GameObject)
    {
        Bounds? bounds = t_GameObject.gameObject.GetSize();
        Vector3 previusGlobalScale = t_GameObject.transform.localScale;

        LORLEZAScaler scaler = t_GameObject.AddComponent<LORLEZAScaler>();
        scaler.BaseSize = bounds.HasValue ? bounds.Value.size : new Vector3(100, 100, 0);
        scaler.BaseScale = previusGlobalScale;
        t_GameObject.transform.localScale = Vector3.one;

        return scaler;
    }

    public static void SetSprite(SpriteRenderer t_SpriteRenderer, Sprite t_TargetSprite, bool t_bl_AddScaler = true)
    {
        LORLEZAScaler scaler = t_SpriteRenderer.gameObject.GetComponent<LORLEZAScaler>();
        if (!scaler && t_bl_AddScaler)
        {
            Sprite prevSprite = t_SpriteRenderer.sprite;
            if (prevSprite)
                scaler = AddToObject(t_SpriteRenderer.gameObject);
            t_SpriteRenderer.sprite = t_TargetSprite;
            if (!prevSprite)
                scaler = AddToObject(t_SpriteRenderer.gameObject);
        }
        else
        {
            t_SpriteRenderer.sprite = t_TargetSprite;
        }


        if (scaler)
        {
            scaler.RefreshScale();
        }
    }

    internal static void SetScale(GameObject t_Target, Vector3 t_TargetScale)
    {
        LORLEZAScaler scaler = t_Target.GetComponent<LORLEZAScaler>();
        if (scaler)
        {
            scaler.BaseScale = t_TargetScale;
            scaler.RefreshScale();
        }
        else
        {
            t_Target.transform.localScale = t_TargetScale;
        }

    }


    public static Vector2 GetBaseSize(SpriteRenderer t_Renderer, float t_f_DefaultValue = 100.0f)
    {
        return t_Renderer.sprite == null ? new Vector2(t_f_DefaultValue, t_f_DefaultValue) : new Vector2(t_Renderer.sprite.textureRect.width, t_Renderer.sprite.textureRect.height);
    }

    public static Vector2 GetSize(SpriteRenderer t_Renderer, float t_n_DefaultValue = 100)
    {
        LORLEZAScaler scaler = t_Renderer.GetComponent<LORLEZAScaler>();
        if (scaler)
        {
            return Vector2.Scale(scaler.BaseSize, scaler.BaseScale);
        }
        else
        {
            return Vector2.Scale(GetBaseSize(t_Renderer, t_n_DefaultValue), t_Renderer.transform.localScale);
        }
    }
}
