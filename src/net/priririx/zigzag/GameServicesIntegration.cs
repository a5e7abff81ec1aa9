/*
 * Keeps one instance that survives scene loads. ShowRating switches the game to the rate table
 * state, then asks VkController for the table, which returns through OnRateTableComplete.
 */
using UnityEngine;

namespace net.priririx.zigzag{
	public class GameServicesIntegration : MonoBehaviour {

		private static GameServicesIntegration instance;

		public static GameServicesIntegration Instance{
			get{
				return instance;
			}
		}

		void Awake(){
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}

		// The friends rate table of VK
		public void ShowRating(){
			GameResourcesManager.Instance.ChangeGameProcess(GameProcess.VkRateTable);
			VkController.Instance.GetRateTable();
		}
	}
}
