/*
 * One mailbox message: the sender's name, the localised text for its key and an accept button
 * carrying the parameter.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class MessageElement : MonoBehaviour
{
	public string fID;
	public string key;
	public string parameter;

	public TextBox nameText;
	public TextBox messageText;
	public ButtonControl acceptButton;

	public void Init()
	{
		FontManager.Instance.SetTextBoxWithText(nameText, name, FontManager.Style.CLIP);
		FontManager.Instance.SetTextBoxWithKey(messageText, key, FontManager.Style.CLIP);
		acceptButton.onClickParameter = parameter;
	}

	public void UpdateClipping(float top, float down)
	{
		FontManager.Instance.SetClip(nameText, top, down);
		FontManager.Instance.SetClip(messageText, top, down);
	}
}
