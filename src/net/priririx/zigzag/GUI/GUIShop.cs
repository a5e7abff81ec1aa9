/*
 * Runs the character shop scene. It shows one player template at a time and steps left or right
 * through GameResourcesManager.PlayerTemplates with wrap-around. It switches the buy,
 * can't-afford, select and already-selected controls to match that template. Each template is
 * instantiated once and cached by index, and only the shown one is active. Update keeps the ground
 * under the player and scrolls its texture. LateUpdate recycles road pieces ahead of the player,
 * and drags on the character turn the follow camera.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using net.priririx.Lang;
using net.priririx.zigzag;
using System;

namespace net.priririx.zigzag.GUI {

	public class GUIShop : MonoBehaviour {
		
		[SerializeField]
		private FollowCamera followCamera;

		[Header("UI")]

		[SerializeField]
		private Text titleWindowLabel;

		[SerializeField]
		private Button leftButton;

		[SerializeField]
		private Button rightButton;

		[SerializeField]
		private GameObject buyButton;

		[SerializeField]
		private Text buyButtonText;

		[SerializeField]
		private GameObject notBuyButton;

		[SerializeField]
		private Text notBuyButtonText;

		[SerializeField]
		private GameObject selectButton;

		[SerializeField]
		private Text alreadySelectedText;

		[SerializeField]
		private Text totalMoneyText;

		public Transform[] roadObjects;
		public Transform groundObject;

		/// <summary>
		/// Instances already created, keyed by template index; they are reused and only hidden when
		/// another template is shown.
		/// </summary>
		private Dictionary<int, GameObject> shopTemplates;
		/// <summary>
		/// Index of the template on show, which differs from the saved CurrentPlayerTemplateId
		/// until Select is clicked.
		/// </summary>
		private int currentPlayerTemplateIndex;
		private Vector3 playerPos;
		private Vector3 playerPrevPos;

		private int index;
		private GameObject currPlayer;


		private float prevPositionX;
		private bool isPointerDown;

		public Transform nextRoadSection;

		private void OnEnable () {
			currentPlayerTemplateIndex = GameResourcesManager.Instance.CurrentPlayerTemplateId;
			totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString ();

			GameResourcesManager.Instance.OnChangeTotalMoney += GameResourcesManager_OnChangeTotalMoney;
		}
	
		private void OnDisable () {
			if (!GameResourcesManager.IsNull) {
				GameResourcesManager.Instance.OnChangeTotalMoney -= GameResourcesManager_OnChangeTotalMoney;
			}			
		}

		private void Start () {
			shopTemplates = new Dictionary<int, GameObject> ();
			// OnEnable runs before Start, so the first template shown is the saved current one;
			// playerPos is still zero here, so that instance is placed at the origin.
			ChangePlayerTemplate ();
			playerPos = playerPrevPos = currPlayer.transform.position;
		}

		private void Update () {
			if (groundObject == null) {
				return;
			}
			playerPos = currPlayer.transform.position;
			groundObject.position = new Vector3 (playerPos.x, groundObject.position.y, playerPos.z);
			// The texture offset is -0.4 times the player's position, e.g. at x = 5 the offset x
			// is -2, so the pattern shifts while the ground follows the player.
			groundObject.GetComponent <Renderer> ().material.mainTextureOffset = new Vector2 (-0.4f * playerPos.x, -0.4f * playerPos.z);

			playerPrevPos = playerPos;
		}

		private void LateUpdate () {
			if (currPlayer) {
				// Once the front road piece is less than 20 units ahead in z, the piece lowest in
				// z is moved 2 units past it and becomes the new front. Example: front at z = 30
				// and player at z = 12 gives 18 < 20, so the rearmost piece moves to z = 32.
				if (nextRoadSection.position.z - currPlayer.transform.position.z < 20.0f) {
					Transform prev = null;

					// Seeding with the front piece's z means only pieces behind it qualify; if
					// none do, prev stays null and nothing moves.
					float minDistance = nextRoadSection.position.z;
					for (int i = 0; i < roadObjects.Length; ++i) {
						if (roadObjects [i].position.z < minDistance) {
							minDistance = roadObjects [i].position.z;
							prev = roadObjects [i];
						}
					}
					if (prev != null) {
						Vector3 position = nextRoadSection.transform.position;
						position.z += 2.0f;
						prev.transform.position = position;
						prev.gameObject.SetActive (true);
						nextRoadSection = prev;
					}
				}
			}
		}

		private void ChangePlayerTemplate () {
			DisableAllShopTemplates ();
			// The first visit to an index instantiates its prefab and caches it; later visits
			// reuse the cached instance.
			if (!shopTemplates.ContainsKey (currentPlayerTemplateIndex)) {
				GameObject playerGameObject = Instantiate (GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].templatePlayer);
				playerGameObject.transform.position = playerPos;
				shopTemplates.Add (currentPlayerTemplateIndex, playerGameObject);
				currPlayer = playerGameObject;
			} else {
				currPlayer = shopTemplates [currentPlayerTemplateIndex];
			}
			titleWindowLabel.text = LanguageManager.Instance.GetText ("Characters", GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].name);

			// playerPos holds the last position Update read from the previously shown template, so
			// the new one takes its place.
			currPlayer.transform.position = playerPos;
			currPlayer.SetActive (true);
			// Если машину уже купил
			if (GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].isBuy) {
				buyButton.SetActive (false);
				notBuyButton.SetActive (false);

				if (GameResourcesManager.Instance.CurrentPlayerTemplateId == currentPlayerTemplateIndex) {
					selectButton.SetActive (false);
					alreadySelectedText.gameObject.SetActive (true);
				} else {
					selectButton.SetActive (true);
					alreadySelectedText.gameObject.SetActive (false);
				}
			} else {
				selectButton.SetActive (false);
				alreadySelectedText.gameObject.SetActive (false);
				if (GameResourcesManager.Instance.TotalMoney - GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].cost >= 0) {
					buyButton.SetActive (true);
					buyButtonText.text = LanguageManager.Instance.GetText ("Global", "Buy") + Environment.NewLine + "$" + GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].cost.ToString ();
					notBuyButton.SetActive (false);
				} else {
					buyButton.SetActive (false);
					notBuyButton.SetActive (true);
					notBuyButtonText.text = LanguageManager.Instance.GetText ("Global", "Buy") + Environment.NewLine + "$" + GameResourcesManager.Instance.PlayerTemplates [currentPlayerTemplateIndex].cost.ToString ();
				}
			}
			leftButton.gameObject.SetActive (true);
			rightButton.gameObject.SetActive (true);

			// The camera is retargeted on every switch so it follows whichever instance is now
			// active.
			followCamera.target = currPlayer.transform;
		}

		private void DisableAllShopTemplates () {
			foreach (KeyValuePair<int, GameObject> pair in shopTemplates) {
				pair.Value.SetActive (false);
			}
		}

		/// <summary>
		/// Decrements with wrap: from 0 it goes to the last index.
		/// </summary>
		private void SubCurrentIndexPlayerTemplate () {
			currentPlayerTemplateIndex--;
			if (currentPlayerTemplateIndex < 0) {
				currentPlayerTemplateIndex = GameResourcesManager.Instance.PlayerTemplates.Length - 1;
			}
		}

		/// <summary>
		/// Increments with wrap: from the last index it goes back to 0.
		/// </summary>
		private void AddCurrentIndexPlayerTemplate () {
			currentPlayerTemplateIndex++;
			if (currentPlayerTemplateIndex > GameResourcesManager.Instance.PlayerTemplates.Length - 1) {
				currentPlayerTemplateIndex = 0;
			}
		}

		// ---------------------------------------------------------------
		// Buttons events
		public void SwapLeft () {
			SubCurrentIndexPlayerTemplate ();
			ChangePlayerTemplate ();
		}

		public void SwapRight () {
			AddCurrentIndexPlayerTemplate ();
			ChangePlayerTemplate ();
		}

		/// <summary>
		/// The first drag event after a pointer-up only records x. Later events pass the x change
		/// times 0.1 to the camera, e.g. a 50-unit move gives 5.
		/// </summary>
		public void CharacterDrag (BaseEventData eventData) {
			PointerEventData pointerData = (PointerEventData) eventData;
			if (isPointerDown) {
				float difference = pointerData.position.x - prevPositionX;
				followCamera.SetCurMouseX (difference * 0.1f);
			}
			prevPositionX = pointerData.position.x;
			isPointerDown = true;
		}

		public void PointerDown (BaseEventData eventData) {}

		/// <summary>
		/// Clearing the flag makes the next drag start fresh instead of measuring from the old x.
		/// </summary>
		public void PointerUp (BaseEventData eventData) {
			isPointerDown = false;
		}

		public void ClickBuyButton () {
			// The view is refreshed only when BuyPlayerTemplate returns true, so a failed purchase
			// leaves the buttons as they were.
			if (GameResourcesManager.Instance.BuyPlayerTemplate (currentPlayerTemplateIndex)) {
				ChangePlayerTemplate ();
			}
		}

		public void ClickSelectCarButton () {
			// The id is saved first, so ChangePlayerTemplate sees this index as current and shows
			// the already-selected text.
			GameResourcesManager.Instance.CurrentPlayerTemplateId = currentPlayerTemplateIndex;
			ChangePlayerTemplate ();
		}

		private void GameResourcesManager_OnChangeTotalMoney (int value) {
			totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString ();
		}

		public void ClickToMainMenu () {
			GameResourcesManager.Instance.ChangeGameProcess (GameProcess.Menu);
			SceneManager.LoadScene ("StartMenu");
		}
	}
}
