/*
 * Keeps the intro scene's displayed car and map scenery in step with the selected templates in
 * GameResourcesManager. Each array is indexed by template id, and each update turns every entry
 * off before turning one on. On enable it applies the current ids at once, then follows the
 * manager's change events until disabled.
 */
using UnityEngine;

namespace net.priririx.zigzag.GUI
{
	public class GUIIntro : MonoBehaviour
	{
		/// <summary>
		/// Indexed by player template id and by game template id; the ids must be valid indices, or
		/// the array access throws.
		/// </summary>
		[SerializeField]
		GameObject[] introListCars;
		[SerializeField]
		GameObject[] templates;

        void OnEnable()
        {
            GameResourcesManager.Instance.OnChangeCurrentPlayerTemplate += GameResourcesManager_OnChangeCurrentPlayerTemplate;
            GameResourcesManager.Instance.OnChangeCurrentGameTemplate += GameResourcesManager_OnChangeCurrentGameTemplate;

            GameResourcesManager_OnChangeCurrentPlayerTemplate(GameResourcesManager.Instance.CurrentPlayerTemplateId);

            for (int i = 0; i < templates.Length; i++)
            {
                templates[i].SetActive(false);
            }
            templates[GameResourcesManager.Instance.CurrentGameTemplateId].SetActive(true);
        }
        void OnDisable()
        {
            if(!GameResourcesManager.IsNull)
            {
                GameResourcesManager.Instance.OnChangeCurrentPlayerTemplate -= GameResourcesManager_OnChangeCurrentPlayerTemplate;
                GameResourcesManager.Instance.OnChangeCurrentGameTemplate -= GameResourcesManager_OnChangeCurrentGameTemplate;
            }
        }

        void GameResourcesManager_OnChangeCurrentPlayerTemplate(int value)
        {
            for (int i = 0; i < introListCars.Length; i++)
            {
                introListCars[i].gameObject.SetActive(false);
            }
            introListCars[value].gameObject.SetActive(true);
        }
        /// <summary>
        /// Takes the template to show from the manager's current id rather than from the event
        /// argument.
        /// </summary>
        void GameResourcesManager_OnChangeCurrentGameTemplate(int value)
        {
            for (int i = 0; i < templates.Length; i++)
            {
                templates[i].SetActive(false);
            }
            templates[GameResourcesManager.Instance.CurrentGameTemplateId].SetActive(true);
        }
    }
}
