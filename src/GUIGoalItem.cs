/*
 * Holds the goal object and the text box that shows its count.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class GUIGoalItem : MonoBehaviour
{
    public GameObject goal;
    public TextBox goalCount;
}
