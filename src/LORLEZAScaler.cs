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
        Vector3 previousScale = this.transform.localScale;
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

        if (this.transform.localScale != previousScale)
            RefreshParentScale(this.transform.parent);

        return this.transform.localScale;
    }

    public static void RefreshParentScale(Transform transform)
    {
        if (transform == null)
            return;

        LORLEZAScaler parentScaler = transform.GetComponent<LORLEZAScaler>();
        if (parentScaler && parentScaler.IncludeChildren)
        {
            parentScaler.RefreshScale();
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
    public static LORLEZAScaler AddToObject(GameObject target)
    {
        Bounds? bounds = target.GetSize();
        Vector3 previousScale = target.transform.localScale;

        LORLEZAScaler scaler = target.AddComponent<LORLEZAScaler>();
        scaler.BaseSize = bounds.HasValue ? bounds.Value.size : new Vector3(100, 100, 0);
        scaler.BaseScale = previousScale;
        target.transform.localScale = Vector3.one;

        return scaler;
    }

    public static void SetSprite(SpriteRenderer spriteRenderer, Sprite sprite, bool addScaler = true)
    {
        LORLEZAScaler scaler = spriteRenderer.gameObject.GetComponent<LORLEZAScaler>();
        if (!scaler && addScaler)
        {
            Sprite prevSprite = spriteRenderer.sprite;
            if (prevSprite)
                scaler = AddToObject(spriteRenderer.gameObject);
            spriteRenderer.sprite = sprite;
            if (!prevSprite)
                scaler = AddToObject(spriteRenderer.gameObject);
        }
        else
        {
            spriteRenderer.sprite = sprite;
        }


        if (scaler)
        {
            scaler.RefreshScale();
        }
    }

    internal static void SetScale(GameObject target, Vector3 scale)
    {
        LORLEZAScaler scaler = target.GetComponent<LORLEZAScaler>();
        if (scaler)
        {
            scaler.BaseScale = scale;
            scaler.RefreshScale();
        }
        else
        {
            target.transform.localScale = scale;
        }

    }


    public static Vector2 GetBaseSize(SpriteRenderer renderer, float defaultValue = 100.0f)
    {
        return renderer.sprite == null ? new Vector2(defaultValue, defaultValue) : new Vector2(renderer.sprite.textureRect.width, renderer.sprite.textureRect.height);
    }

    public static Vector2 GetSize(SpriteRenderer renderer, float defaultValue = 100)
    {
        LORLEZAScaler scaler = renderer.GetComponent<LORLEZAScaler>();
        if (scaler)
        {
            return Vector2.Scale(scaler.BaseSize, scaler.BaseScale);
        }
        else
        {
            return Vector2.Scale(GetBaseSize(renderer, defaultValue), renderer.transform.localScale);
        }
    }
}
