/*
 * One tool tile of the shop window: the tool's number and the text box showing its price.
 */
using System;
using CatlikeCoding.TextBox;

[Serializable]
public class Tool
{
	public int toolNum;
	public TextBox toolCost;
}
