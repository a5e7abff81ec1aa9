/*
 * Fills a rating table with one row per profile each time VkController reports a finished rating
 * request, cloning a row template under the panel's first child. On enable, if the best score has
 * risen since the last clear, old rows are destroyed so the next result rebuilds the table;
 * otherwise existing rows stay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using net.priririx.zigzag.WWWRequest;

namespace net.priririx.zigzag.GUI{
	public class GUIRateTable : MonoBehaviour {
		
		[SerializeField]
		private GameObject RateTablePanel;

		[SerializeField]
		private GUIVkUserValue templateVkRateTable;

		/// <summary>
		/// Starts at -1 so the first enable clears the table for any best score of zero or more.
		/// </summary>
		private int tmpBestScore = -1;

		private void OnEnable () {
			VkController.Instance.OnRateTableComplete += vkController_OnRateTableComplete;
			if (tmpBestScore < GameResourcesManager.Instance.BestScore) {
				// Очистка рейтинг таблицы
				if (RateTablePanel.transform.GetChild (0).childCount > 0) {
					GUIVkUserValue[] tmpUserValues = RateTablePanel.transform.GetComponentsInChildren<GUIVkUserValue> ();
					foreach (GUIVkUserValue userVal in tmpUserValues) {
						Destroy (userVal.gameObject);
					}
				}
				tmpBestScore = GameResourcesManager.Instance.BestScore;
			}
		}

		private void OnDisable () {
			if (!VkController.IsNull) {
				VkController.Instance.OnRateTableComplete -= vkController_OnRateTableComplete;
			}
		}
		// Комплит рейтинг таблицы
		private void vkController_OnRateTableComplete (List<VkProfile> data) {
			foreach (VkProfile vkProf in data) {
				GameObject tmpGO = Instantiate ( templateVkRateTable.gameObject );
				// Passing false keeps the template's local layout under the new parent instead of
				// its world position.
				tmpGO.transform.SetParent (RateTablePanel.transform.GetChild (0), false);
				GUIVkUserValue guiVkUserValue = tmpGO.GetComponent <GUIVkUserValue> ();
				guiVkUserValue.SetFriendValues (vkProf, true, VkController.Instance);
			}
		}
	}
}
