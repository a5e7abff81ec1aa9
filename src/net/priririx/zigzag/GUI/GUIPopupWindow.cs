/*
 * Holds the popup's message label and buttons, which other panels fill and wire directly.
 * One-button mode hides Yes and No and shows the single Yes button. Deactivating it restores the
 * two-button layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace net.priririx.zigzag.GUI {
	public class GUIPopupWindow : MonoBehaviour {

		[SerializeField]
		public Text MessageLabel;

		[SerializeField]
		public Button YesButton;

		[SerializeField]
		public Button NoButton;

		[SerializeField]
		public Button OneYesButton;

		void Start () {}
	
		public void OneButtonPopupWindowActivate () {
			YesButton.gameObject.SetActive (false);
			NoButton.gameObject.SetActive (false);
			OneYesButton.gameObject.SetActive (true);
		}

		public void OneButtonPopupWindowDeactivate () {
			YesButton.gameObject.SetActive (true);
			NoButton.gameObject.SetActive (true);
			OneYesButton.gameObject.SetActive (false);
		}

		public void TwoButtonPopupWindowActivate () {}

		public void TwoButtonPopupWindowDeactivate () {}
	}
}
