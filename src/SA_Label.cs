/*
 * Text access for the TextMesh labels on this object and its children. Reading returns the first
 * label found, or empty when there is none.
 */
using UnityEngine;

public class SA_Label : MonoBehaviour {


	public string text {
		get {
			if(gameObject == null) {
				return string.Empty;
			} 

			TextMesh label = gameObject.GetComponentInChildren<TextMesh>();
			if(label != null) {
				return label.text;
			} else {
				return string.Empty;
			}

		} set {
			if(gameObject == null) {
				return;
			} 

			// The setter writes every TextMesh found, for example a label and its shadow, while
			// the getter reads only one.
			TextMesh[] labels = gameObject.GetComponentsInChildren<TextMesh>();
			foreach(TextMesh l in labels){
				if(l != null) {
					l.text = value;
				} 
			}
		}
	}



}
