/*
 * Hides configured layers from this camera depending on screen orientation. Start saves the
 * camera's original culling mask, applies the current orientation and subscribes to changes. Each
 * change rebuilds the mask from that saved copy, so layers hidden in one orientation come back in
 * the other.
 */
using UnityEngine;

#pragma warning disable 219

public class CameraOrientationCullingMask : MonoBehaviour
{
    public string[] LayerNameInvisibleOnPortrait;
    public string[] LayerNameInvisibleOnLandscape;
    
    int rememberedCullingMask = 0;

	void Start ()
    {
        EventManager.onScreenOrientationChange += OnOrientationChange;
		rememberedCullingMask = this.camera.cullingMask;		// Remember the original culling mask of the camera
        SetCullingMask(OrientationManager.Instance.CurrentOrientation);        
	}

    void OnDestroy()
    {
        EventManager.onScreenOrientationChange -= OnOrientationChange;
    }

    public void OnOrientationChange(UnityEngine.ScreenOrientation orientation)
    {   
        this.SetCullingMask(orientation);
        // Every orientation change also sets the orthographic size to 9.6, which the first call in
        // Start does not.
        this.camera.orthographicSize = 9.6f;
    }
    
    void SetCullingMask(UnityEngine.ScreenOrientation orientation)
    {
        // Only LandscapeLeft uses the landscape list; every other orientation uses the portrait
        // list.
        if (orientation == UnityEngine.ScreenOrientation.LandscapeLeft)
        {
            HideInLandscape();
        }
        else
        {
            HideInPortrait();
        }        
    }

    private void HideInLandscape()
    {
        this.camera.cullingMask = rememberedCullingMask;

		for (int i = 0; i < LayerNameInvisibleOnLandscape.Length; i++)
        {
			if (LayerNameInvisibleOnLandscape[i] != null)
			{
				// Clears the named layer's bit; for example layer 8 removes 1 << 8 = 256 from the
				// mask. Null entries are skipped.
				this.camera.cullingMask &= ~( 1 << ( LayerMask.NameToLayer(LayerNameInvisibleOnLandscape[i]) & 31 ) );
			}
		}
    }

    private void HideInPortrait()
    {
        this.camera.cullingMask = rememberedCullingMask;

		for (int i = 0; i < LayerNameInvisibleOnPortrait.Length; i++)
        {
			if (LayerNameInvisibleOnPortrait[i] != null)
			{
				this.camera.cullingMask &= ~( 1 << ( LayerMask.NameToLayer(LayerNameInvisibleOnPortrait[i]) & 31 ) );
			}
		}
    }
}
