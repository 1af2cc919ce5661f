/*
 * Debug readout that writes one value into this object's TextMesh every frame: the MovableCamera's
 * offset, the screen dpi, or that camera's aspect ratio, as chosen by currentType.
 */
using UnityEngine;

public class TouchPos : MonoBehaviour
{
	public enum ReadoutType
	{
		offset,
		dpi,
		aspect
	};
	public ReadoutType currentType;
	
	TextMesh text;
	MovableCamera cam;
	
	void Start ()
	{
		text = GetComponent<TextMesh>();
		cam = FindObjectOfType<MovableCamera>();
	}
	
	void Update ()
	{
		switch(currentType)
		{
			case ReadoutType.offset:
				text.text = cam.offset + string.Empty;
				break;
			case ReadoutType.dpi:
				text.text = Screen.dpi + string.Empty;
				break;
			case ReadoutType.aspect:
				text.text = cam.camera.aspect + string.Empty;
				break;
		}

	}
}
