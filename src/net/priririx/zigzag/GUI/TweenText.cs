/*
 * Animates a localized label by appending zero to three copies of addingChar in a repeating cycle,
 * one step every interval seconds. The text is looked up once in Start, so later lookups are never
 * made.
 */
using UnityEngine;
using UnityEngine.UI;

using net.priririx.Lang;

namespace net.priririx.zigzag.GUI {

	[RequireComponent(typeof(Text))]
	public class TweenText : MonoBehaviour {

		private Text textLabel;
		private string defaultText;

		[SerializeField]
		private string section;

		[SerializeField]
		private string key;

		private int countAddingChars;

		[SerializeField]
		private string addingChar = ".";

		[SerializeField]
		private float interval = 1.0f;
	
		void Start () {
			textLabel = GetComponent <Text> ();
			defaultText = LanguageManager.Instance.GetText (this.section, this.key);
			// Called by name through InvokeRepeating, at once and then every interval seconds;
			// renaming UpdateText stops the calls.
			InvokeRepeating ("UpdateText", 0.0f, this.interval);
		}
	
		private void UpdateText () {
			switch (this.countAddingChars) {
			case 0:
				textLabel.text = defaultText;
				break;
			case 1:
				textLabel.text = defaultText + addingChar;
				break;
			case 2:
				textLabel.text = defaultText + addingChar + addingChar;
				break;
			case 3:
				textLabel.text = defaultText + addingChar + addingChar + addingChar;
				break;
			}

			// The counter cycles 0, 1, 2, 3, 0, so with "." the label shows text, text., text..,
			// text... and repeats.
			this.countAddingChars = (this.countAddingChars == 3) ? 0 : this.countAddingChars + 1;
		}
	}
}
