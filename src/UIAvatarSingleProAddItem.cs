/*
 * Shows one property row by writing the given title and value into its two labels.
 */
using UnityEngine;

public class UIAvatarSingleProAddItem : MonoBehaviour {
 
    public UILabel title;    
    public UILabel value;   

	void Start () {
	
	}
	 
	public void Refresh(string title, string value){
	    this.title.text = title; 
        this.value.text = value; 
	}
}
