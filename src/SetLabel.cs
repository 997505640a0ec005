/*
 * Copies a preset string onto this object's UILabel when ChangeText is called.
 */
using UnityEngine;

public class SetLabel : MonoBehaviour
{
	
	public UILabel label;
	public string text = "LOADING...";
	
	void Start()
	{
		// Overwrites any inspector-assigned label with this object's own component.
		label = this.GetComponent<UILabel>();
		
	}
	
	public void ChangeText()
	{
		label.text = text;
	}
	
	
	
}
